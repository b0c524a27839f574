/*
 * Pauses and resumes the game when Escape is pressed, by showing the pause menu and setting the
 * time scale to 0 or 1. It also loads the menu scene or a level, quits, and reapplies saved
 * settings on Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingsManager : MonoBehaviour
{
    [SerializeField]
    Settings settings;

    public bool GameIsPaused = false;

    public GameObject pauseMenuUI;

    private void Start()
    {
        settings.LoadSettings();
    }
    // Update is called once per frame
    void Update()
    {
        // Response to user input
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }
    public void Resume()
    {
        GameIsPaused = false;
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
    }
    void Pause()
    {
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
        GameIsPaused = true;
    }

    public void LoadMenu()
    {
        // Resuming first restores a time scale of 1, so the loaded scene does not start frozen.
        Resume();
        SceneManager.LoadScene(0);
    }

    public void LoadLevel()
    {
        // A missing SavedLevel key reads as 0, so the next build index loads. For example, from
        // scene 2 it loads scene 3.
        if (PlayerPrefs.GetInt("SavedLevel") > 0)
        {
            SceneManager.LoadScene(PlayerPrefs.GetInt("SavedLevel"));
        }
        else 
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
