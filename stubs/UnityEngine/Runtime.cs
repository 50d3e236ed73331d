// Stand-in for UnityEngine's runtime services: Application, Debug, Screen, Input, Camera, Resources and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        AutoRotation = 5
    }

    public enum RuntimePlatform
    {
        Android,
        LinuxEditor
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string _persistentDataPath;

        /// <summary>
        /// An Android device, unless a test picks the editor.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.LinuxEditor; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// A per-user folder; tests point it at a folder of their own.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var path = _persistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Matches");
                Directory.CreateDirectory(path);
                return path;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>
        /// The player stops at the end of the frame, after OnApplicationQuit.
        /// </summary>
        public static void Quit()
        {
            Player.quitting = true;
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ClearLog()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Log(message + string.Empty, string.Empty, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.Log(message + string.Empty, string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + string.Empty, LogType.Exception);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 640; }
        }

        public static int height
        {
            get { return 1136; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Screen pixels, origin bottom left; the host sets it before a tap.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    /// <summary>
    /// A pixel-perfect orthographic camera centred on its position.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position - new Vector3(Screen.width / 2f, Screen.height / 2f) + transform.position;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>
        /// A prefab registered under the name, else the text of the file under the Resources
        /// folder whose path without its extension is the name, else null.
        /// </summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            var file = Directory.Exists(root)
                ? Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                    Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/') == path)
                : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    /// <summary>
    /// The device's Java side: empty shared preferences, so every read gives the default passed
    /// in.
    /// </summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                throw new NotSupportedException("The Java bridge runs on Android only.");
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(methodName) : (T)args.Last();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
