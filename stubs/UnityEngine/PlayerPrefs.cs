// Stand-in for UnityEngine.PlayerPrefs (the engine is absent here): a real store of ints, floats
// and strings, kept in a file of the folder that Engine.dataFolder names.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type letter, value as text]
        static Dictionary<string, string[]> values = new Dictionary<string, string[]>();
        static string FilePath { get { return Path.Combine(Engine.dataFolder, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            // Unlike Unity, which loads its store by itself, nothing is read until Load runs, and
            // Load replaces every value held in memory, saved or not, with the file's contents.
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string[]>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.dataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Every key and its value, for the driver to print.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            // Unity's PlayerPrefs has no way to list its keys; this gives each key with its value
            // as stored text.
            foreach (var pair in values) yield return new KeyValuePair<string, string>(pair.Key, pair.Value[1]);
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void SetInt(string key, int value) { values[key] = new[] { "i", value.ToString(CultureInfo.InvariantCulture) }; }
        public static void SetFloat(string key, float value) { values[key] = new[] { "f", value.ToString("R", CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { values[key] = new[] { "s", value }; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string[] v) && v[0] == "i" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out string[] v) && v[0] == "f" ? float.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string[] v) && v[0] == "s" ? v[1] : defaultValue;
        }
    }
}
