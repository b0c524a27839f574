// A plain stand-in for the engine's stored preferences, display, quality, audio volume, application
// and scene loading: not the engine. No sound is played and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps values in memory; Save writes them to a file, read back at first use, so a later run
    /// sees them.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        static Dictionary<string, string> values;

        // The file, in the user's folder unless the host sets another; setting it drops the values in memory.
        public static string Path
        {
            get => path;
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values()
        {
            return values ??= File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1]) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Values()[key], CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(Values()[key], CultureInfo.InvariantCulture) : 0f;
        public static void SetInt(string key, int value) => Values()[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values()[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(path, Values().Select(pair => pair.Key + "\t" + pair.Value));
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    // The display as the host describes it.
    public static class Screen
    {
        public static Resolution[] resolutions { get; set; }
        public static Resolution currentResolution { get; set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;

        // The quality levels' names, as the host describes them.
        public static string[] names { get; set; }

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class Application
    {
        // Raised by Quit; the host ends the program there.
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active_index;

        // The host's loader, which builds the scene of a build index.
        public static Action<int> loader;

        public static Scene GetActiveScene() => new Scene { buildIndex = active_index };

        /// <summary>
        /// Ends the current objects, makes the index active and has the host's loader build it.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            World.Clear();
            active_index = sceneBuildIndex;
            loader(sceneBuildIndex);
        }
    }
}
