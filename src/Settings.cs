/*
 * Binds the settings menu widgets to volume, graphics quality, screen resolution and fullscreen,
 * restoring saved choices from PlayerPrefs. LoadSettings fills the dropdowns and applies each
 * stored value through the same setters the widgets call. Each setter applies its change and saves
 * it at once. Awake loads before Start attaches the listeners, so on that first load the setters
 * run only through the direct calls.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    /// <summary>
    /// Holds the deduplicated, reversed list that dropdown indices and the saved Resolution index
    /// refer to.
    /// </summary>
    Resolution[] resolutions;

    public TMP_Dropdown ResolutionDropdown;
    public TMP_Dropdown QualityDropdown;
    public Toggle FullscreenToggle;
    public Slider VolumeSlider;

    private void Awake() 
    {
        LoadSettings();
    }
    private void Start()
    {
        VolumeSlider.onValueChanged.AddListener(SetVolume);

        ResolutionDropdown.onValueChanged.AddListener(SetResolution);

        QualityDropdown.onValueChanged.AddListener(SetQuality);

        FullscreenToggle.onValueChanged.AddListener(SetFullscreen);
    }
    public void LoadSettings()
    {
        // Volume
        if (PlayerPrefs.HasKey("Volume"))
        {
            VolumeSlider.value = PlayerPrefs.GetFloat("Volume");
            // Only applied when a value was saved; otherwise the slider and listener volume stay
            // as they are.
            SetVolume(VolumeSlider.value);
        }

        // Quality
        QualityDropdown.ClearOptions();
        QualityDropdown.AddOptions(QualitySettings.names.ToList());

        if (PlayerPrefs.HasKey("Quality"))
        {
            QualityDropdown.value = PlayerPrefs.GetInt("Quality");
            SetQuality(QualityDropdown.value);
        }
        else
        {
            // With nothing saved, the dropdown shows the active quality level without applying or
            // saving it.
            QualityDropdown.value = QualitySettings.GetQualityLevel();
        }

        QualityDropdown.RefreshShownValue();

        // Resolution
        int currentResolution = 0;

        // Copying only width and height drops the refresh rate, so Distinct merges modes that
        // differ only in refresh rate into one entry.
        resolutions = Screen.resolutions
            .Select(resolution => new Resolution { width = resolution.width, height = resolution.height })
            .Distinct()
            .ToArray(); 

        // Reversing gives the dropdown the opposite order from Screen.resolutions.
        System.Array.Reverse(resolutions);

        ResolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);

            // Records the entry matching the current screen size, used as the default when no
            // choice is saved.
            if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolution = i;
            }
        }

        ResolutionDropdown.AddOptions(options);

        if (PlayerPrefs.HasKey("Resolution"))
        {
            // The saved index counts positions in this reversed, deduplicated list, not in
            // Screen.resolutions.
            ResolutionDropdown.value = PlayerPrefs.GetInt("Resolution");
            SetResolution(ResolutionDropdown.value);
        }
        else 
        {
            ResolutionDropdown.value = currentResolution;
        }

        ResolutionDropdown.RefreshShownValue();

        // Fullscreen
        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            // PlayerPrefs has no boolean type, so the flag is stored as an integer.
            bool fullscreen = PlayerPrefs.GetInt("Fullscreen") == 1;  // 1 = true, 0 = false
            FullscreenToggle.isOn = fullscreen;
            SetFullscreen(fullscreen);
        }
    }

    public void SetResolution(int ResolutionIndex)
    {
        Resolution res = resolutions[ResolutionIndex];
        // Keeps whatever fullscreen mode is current, which is set separately.
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);

        PlayerPrefs.SetInt("Resolution", ResolutionIndex);
        PlayerPrefs.Save();
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;

        PlayerPrefs.SetInt("Fullscreen", isFullscreen ? 1 : 0);  // 1 = true, 0 = false
        PlayerPrefs.Save();
    }

    public void SetQuality(int qualityIndex)
    {
        // The index is a position in QualitySettings.names, matching the order of the dropdown
        // options.
        QualitySettings.SetQualityLevel(qualityIndex);

        PlayerPrefs.SetInt("Quality", qualityIndex);
        PlayerPrefs.Save();
    }

    public void SetVolume(float volume)
    {
        AudioListener.volume = volume;

        PlayerPrefs.SetFloat("Volume", volume);
        PlayerPrefs.Save();
    }
}
