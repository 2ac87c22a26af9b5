// Stand-in for the Unity engine (not rebuilt): Debug (to the console), Application (OpenURL writes to the log),
// PlayerPrefs (a JSON file whose path the host sets), RemoteSettings (no server: the caller's default comes back)
// and Resources; written from how the game's scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The context argument is ignored here; Unity uses it to highlight that object in the editor
    /// when the logged message is selected.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        internal static void Write(LogType type, string text)
        {
            string prefix = type == LogType.Error ? "ERROR: " : type == LogType.Warning ? "WARNING: " : type == LogType.Exception ? "EXCEPTION: " : "";
            Console.Out.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Text(message)); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.ToString());
        }

        /// <summary>
        /// Does nothing here, whereas Unity pauses play mode in the editor.
        /// </summary>
        public static void Break()
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    /// <summary>Keys kept in a JSON object file at FilePath (loaded lazily, written on each change).</summary>
    public static class PlayerPrefs
    {
        static string _filePath;
        static Dictionary<string, object> _values;

        /// <summary>Stand-in only: the JSON file; null keeps the values in memory only.</summary>
        public static string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (!string.IsNullOrEmpty(_filePath) && File.Exists(_filePath))
                    {
                        var json = File.ReadAllText(_filePath);
                        if (!string.IsNullOrWhiteSpace(json))
                        {
                            foreach (var p in JObject.Parse(json).Properties())
                            {
                                var v = p.Value;
                                _values[p.Name] = v.Type == JTokenType.Integer ? (object)v.Value<int>()
                                    : v.Type == JTokenType.Float ? (object)v.Value<float>() : v.Value<string>();
                            }
                        }
                    }
                }
                return _values;
            }
        }

        internal static void Forget()
        {
            _values = null;
        }

        public static void Save()
        {
            if (string.IsNullOrEmpty(_filePath))
            {
                return;
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(_filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

    }

    /// <summary>No remote server: every Get returns the caller's default, Updated is never raised.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated
        {
            add { }
            remove { }
        }

        public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return defaultValue; }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.FindAll(typeof(T), true).Cast<T>().ToArray();
        }
    }
}
