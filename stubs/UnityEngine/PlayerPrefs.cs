// Stand-in for Unity's engine: PlayerPrefs, kept in memory and written as one JSON file in the save folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        internal const string FileName = "PlayerPrefs.json";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonSerializer.Serialize(values));
        }

        // Replaces what is in memory by the file in the save folder, if there is one.
        internal static void Load()
        {
            values.Clear();
            var path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path)) return;
            try
            {
                foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
            }
            catch (System.Exception e) { Debug.LogException(e); }
        }
    }
}
