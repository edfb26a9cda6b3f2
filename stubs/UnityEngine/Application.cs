// Stand-in for UnityEngine.Application, SceneManager, Debug, PlayerPrefs and SystemInfo. Scenes are
// Host's registered builders; a load happens at the start of the next frame. PlayerPrefs keeps typed
// values and Save writes them to a file in persistentDataPath, read back at the first use. SystemInfo
// reads the machine, which is a handheld when the player runs as Android or iOS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        public static RuntimePlatform platform => Host.Platform;
        public static string persistentDataPath => Host.PersistentDataPath;
        public static string unityVersion => "2019.4.40f1 (stand-in)";
        public static string version => "1.0";

        /// <summary>
        /// Unlike Unity's player, this never ends the process: it sends OnApplicationQuit to every
        /// awoken behaviour at once, saves PlayerPrefs and sets Host.Quitting, and any later call
        /// does nothing.
        /// </summary>
        public static void Quit()
        {
            if (Host.Quitting) return;
            Debug.Log("Application.Quit");
            foreach (MonoBehaviour b in Host.behaviours.ToArray())
                if (b.awoken) Messages.Send(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            Host.Quitting = true;
        }

        /// <summary>
        /// Unity opens the address in the system's browser; this stub only logs it and adds it to
        /// Host.OpenedUrls.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            Host.OpenedUrls.Add(url);
        }

        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        [Obsolete("Use SceneManager.GetActiveScene")] public static int loadedLevel => Host.activeScene;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/devices/virtual/dmi/id/product_name";
                try { if (File.Exists(dmi)) return File.ReadAllText(dmi).Trim(); } catch (IOException) { } catch (UnauthorizedAccessException) { }
                return Environment.MachineName;
            }
        }
        public static DeviceType deviceType => Host.Mobile ? DeviceType.Handheld : DeviceType.Desktop;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        static void Write(string line)
        {
            Host.Logs.Add(line);
            if (Host.Echo) Console.WriteLine(line);
        }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        /// <summary>
        /// The context object is ignored here, while Unity uses it to point at that object from the
        /// console entry.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Unity logs the message as an error entry with its text unchanged; this stub marks it
        /// only by the "Error: " prefix in the same log as plain messages.
        /// </summary>
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            string where = exception.StackTrace?.Split('\n')[0].Trim();
            Write(exception.GetType().Name + ": " + exception.Message + (where != null ? " (" + where + ")" : ""));
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        const string FileName = "PlayerPrefs.json";

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                string path = Path.Combine(Host.PersistentDataPath, FileName);
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Unload() => values = null;

        static void Set<T>(string key, T value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Set(key, new object[] { "int", value });
        public static void SetString(string key, string value) => Set(key, new object[] { "string", value });

        // A value read as another type than it was stored gives the default, as in Unity.
        static bool TryGet(string key, string kind, out JsonElement value)
        {
            value = default;
            if (!Values.TryGetValue(key, out JsonElement e) || e[0].GetString() != kind) return false;
            value = e[1];
            return true;
        }
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, "int", out JsonElement v) ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => TryGet(key, "string", out JsonElement v) ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(Path.Combine(Host.PersistentDataPath, FileName), JsonSerializer.Serialize(Values));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(Host.SceneIndex(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestScene(Host.SceneIndex(sceneName));
        public static Scene GetActiveScene() => Host.SceneAt(Host.activeScene);
    }
}

// Imported by the scripts, with nothing used from them; a namespace needs a type to exist.
namespace UnityEngine.Networking { static class Marker { } }
namespace UnityEngine.Rendering { static class Marker { } }
