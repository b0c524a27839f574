using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: plays the level from standard input, one line a frame, and prints the level
/// after each frame. A line holds the names of the keys held (Mouse0 followed by the click's screen
/// point), or in place of keys one UI action: Volume, Quality, Resolution or Fullscreen with a value,
/// or the button Resume, Menu, Level, Quit or Click (the click platform's button).
/// </summary>
public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.quitting += () => Environment.Exit(0);
        Level.Open();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<KeyCode> keys = new List<KeyCode>();
            if (words.Length == 0 || !Act(Level.Current, words))
            {
                for (int i = 0; i < words.Length; i++)
                {
                    KeyCode key = Enum.Parse<KeyCode>(words[i]);
                    if (key == KeyCode.Mouse0)
                    {
                        Input.mousePosition = new Vector3(Number(words[++i]), Number(words[++i]), 0f);
                    }
                    keys.Add(key);
                }
            }
            Input.Hold(keys.ToArray());
            World.Frame();
            Console.WriteLine(Describe(Level.Current));
        }
    }

    static float Number(string word) => float.Parse(word);

    static bool Act(Level level, string[] words)
    {
        switch (words[0])
        {
            case "Volume": level.Settings.VolumeSlider.value = Number(words[1]); return true;
            case "Quality": level.Settings.QualityDropdown.value = int.Parse(words[1]); return true;
            case "Resolution": level.Settings.ResolutionDropdown.value = int.Parse(words[1]); return true;
            case "Fullscreen": level.Settings.FullscreenToggle.isOn = bool.Parse(words[1]); return true;
            case "Resume": level.Menu.Resume(); return true;
            case "Menu": level.Menu.LoadMenu(); return true;
            case "Level": level.Menu.LoadLevel(); return true;
            case "Quit": level.Menu.Quit(); return true;
            case "Click": level.ClickPlatform.OnButtonClick(); return true;
        }
        return false;
    }

    static int Shown(Image[] images) => Array.FindAll(images, image => image.enabled).Length;

    static string Describe(Level level)
    {
        Resolution screen = Screen.currentResolution;
        return $"scene {SceneManager.GetActiveScene().buildIndex} | player {(Vector2)level.Player.transform.position} velocity {level.PlayerBody.velocity}"
            + $" | hearts {Shown(level.Hearts)} jumps {Shown(level.Jumps)} | holding {(level.Controller.itemHolding == null ? "nothing" : level.Controller.itemHolding.name)}"
            + $" | platform {(Vector2)level.Platform.transform.position} click platform {(Vector2)level.ClickPlatform.transform.position} | bee {(Vector2)level.Bee.transform.position}"
            + $" | second player {(Vector2)level.SecondPlayer.transform.position} | {(level.Menu.GameIsPaused ? "paused" : "running")}"
            + $" | volume {AudioListener.volume:F2} quality {QualitySettings.names[QualitySettings.GetQualityLevel()]} resolution {screen.width} x {screen.height} fullscreen {Screen.fullScreen}";
    }
}
