// Stand-in for Unity's static services: Time, Input, PlayerPrefs, Application, Debug, the
// inspector attributes and SceneManager. Input is fed by the start; PlayerPrefs is kept in
// PlayerPrefs.json in Application.persistentDataPath, which the start sets.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;
        static double realTime;

        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)timeExact; } }
        /// <summary>Unscaled game time: frames, not the wall clock.</summary>
        public static float realtimeSinceStartup { get { return (float)realTime; } }

        internal static void Advance(float unscaled)
        {
            deltaTime = unscaled * timeScale;
            timeExact += deltaTime;
            realTime += unscaled;
        }

        internal static void Reset()
        {
            timeExact = realTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { Space, Escape, D, L, Alpha1, Alpha2, Alpha3, Keypad1, Keypad2, Keypad3 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The start holds a key down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            held.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void EndFrame()
        {
            held.Clear();
        }

        /// <summary>
        /// Unity's GetKey stays true while a key is held. Here a pressed key counts only for the
        /// frame before EndFrame clears it, the same as GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws for an axis that its input
        /// settings do not define.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Only "Jump" is known, and it reads Space. Any other name gives false here, where Unity
        /// throws for a button that its input settings do not define.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Jump" && held.Contains(KeyCode.Space);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath
        {
            get { return Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (FilePath == null || !File.Exists(FilePath))
                return;
            foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
            {
                values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                               : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
            }
        }

        public static void Save()
        {
            // Until the start sets persistentDataPath there is no file, so values stay in memory
            // only.
            if (FilePath != null)
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        static string dataPath;

        /// <summary>The stand-in runs as the game's Android build.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>Set by the start; PlayerPrefs are read again from the new folder.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            // Setting the path drops every value held so far, even unsaved ones, and takes the new
            // folder's file instead.
            set { dataPath = value; PlayerPrefs.Load(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("exception: " + exception.GetType().Name + ": " + exception.Message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loaded at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }
    }
}
