// Stand-in for Unity's engine: Application, Debug (to standard output), JsonUtility and GUILayout.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public class Application
    {
        internal static string saveFolder = DefaultSaveFolder;
        internal static string DefaultSaveFolder { get { return Path.Combine(Directory.GetCurrentDirectory(), "save"); } }
        internal static bool quitRequested;

        /// <summary>
        /// A folder named save under the working directory; Unity gives a platform-specific per-app
        /// data path.
        /// </summary>
        public static string persistentDataPath { get { return saveFolder; } }
        // A desktop player: none of the mobile platforms.
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string identifier { get { return "com.example.mousegame"; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs; Unity opens the URL in the system's default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        // Only recorded: the host decides whether to stop.
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception)
        {
            string at = exception?.StackTrace?.Split('\n')[0].Trim();
            Write("Exception: ", exception == null ? null : exception.GetType().Name + ": " + exception.Message + (at != null ? " (" + at + ")" : ""));
        }
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        static void Write(string prefix, object message)
        {
            // Line breaks become " | ", so each message is one output line; Unity keeps them.
            Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | "));
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // Fields only, as Unity's JsonUtility: public ones and [SerializeField] private ones.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (var f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUILayout
    {
        /// <summary>
        /// Draws nothing; Unity lays out and draws a label.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
