// Stand-in for the Unity engine (UnityEngine): Application, SystemLanguage, NetworkReachability, PlayerPrefs and SceneManager.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans,
        Arabic,
        Basque,
        Belarusian,
        Bulgarian,
        Catalan,
        Chinese,
        Czech,
        Danish,
        Dutch,
        English,
        Estonian,
        Faroese,
        Finnish,
        French,
        German,
        Greek,
        Hebrew,
        Hungarian,
        Icelandic,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Latvian,
        Lithuanian,
        Norwegian,
        Polish,
        Portuguese,
        Romanian,
        Russian,
        SerboCroatian,
        Slovak,
        Slovenian,
        Spanish,
        Swedish,
        Thai,
        Turkish,
        Ukrainian,
        Vietnamese,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// This is a fixed value here, but Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";

        // Settable by tests; Engine.Reset puts back English and a reachable network.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The last URL OpenURL was given.
        public static string LastOpenedUrl { get; private set; }

        /// <summary>
        /// Here this only records and logs the URL, but Unity opens it in the browser or in the app
        /// that handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("OpenURL " + url);
        }

        internal static void ResetState()
        {
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            LastOpenedUrl = null;
        }
    }

    // In memory; Engine.Reset clears it.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
        public static void DeleteAll() => _values.Clear();
        /// <summary>
        /// Nothing is written here, but Unity writes the preferences to disk.
        /// </summary>
        public static void Save() { }

        public static void SetInt(string key, int value) => _values[key] = value.ToString(CultureInfo.InvariantCulture);

        public static int GetInt(string key, int defaultValue = 0) =>
            _values.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => _values[key] = value ?? "";

        public static string GetString(string key, string defaultValue = "") =>
            _values.TryGetValue(key, out var s) ? s : defaultValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // LoadScene is deferred: the engine loads at the start of the next Engine.Frame.
    public static class SceneManager
    {
        private static string _active = "";

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = _active };

        internal static void SetActive(string name) => _active = name;
    }
}
