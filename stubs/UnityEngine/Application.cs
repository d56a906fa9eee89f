// Stand-in for Unity's Application, Debug, PlayerPrefs and WWW (UnityEngine). Log messages are printed and passed
// to Application.logMessageReceived; PlayerPrefs live in a file under the data folder, which the setting
// PERSISTENT_DATA_PATH names; WWW does a real HTTP GET, sent to WWW_BASE_URL instead of the named host when that
// setting is there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;

        public static event LogCallback logMessageReceived;

        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;

        public static string identifier
        {
            // Always this fixed string, while Unity returns the application's identifier from its
            // player settings.
            get { return "com.company.game"; }
        }

        /// <summary>
        /// The data folder: the setting PERSISTENT_DATA_PATH, else a folder under the user's local data. Tests set
        /// their own.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(_persistentDataPath))
                    {
                        _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", identifier);
                    }
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            // Unity's persistentDataPath is read-only. Here it can be set, and setting null brings
            // back the lookup in the getter.
            set { _persistentDataPath = value; }
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(message, stackTrace, type);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Application.Log(message == null ? "Null" : message.ToString(), string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        /// <summary>
        /// DrawLine and DrawRay have empty bodies, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (_values == null || _loadedFrom != path)
                {
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                    _loadedFrom = path;
                }
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Every set rewrites the whole file at once. Unity keeps changes in memory until Save
            // or quit.
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            // Ints are stored as text, so GetInt also reads a number saved with SetString. Unity
            // gives the default for a key stored as another type.
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<string> _request;

        public WWW(string url)
        {
            this.url = Redirect(url);
            _request = _client.GetStringAsync(this.url);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get
            {
                if (!_request.IsCompleted || _request.Status == TaskStatus.RanToCompletion)
                {
                    return null;
                }
                return _request.Exception == null ? "Request cancelled" : _request.Exception.GetBaseException().Message;
            }
        }

        private static string Redirect(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl))
            {
                return url;
            }
            return baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        /// <summary>
        /// The request holds nothing native here, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
