// Stand-in for the Unity engine: PlayerPrefs, kept in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (_store == null)
                {
                    _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return _store;
            }
        }

        public static int GetInt(string key) => Data.Ints.TryGetValue(key, out int value) ? value : 0;

        public static float GetFloat(string key) => Data.Floats.TryGetValue(key, out float value) ? value : 0f;

        public static string GetString(string key) => Data.Strings.TryGetValue(key, out string value) ? value : "";

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.Floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value ?? "";
        }

        // A key holds one type at a time, as in Unity.
        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        /// <summary>
        /// Values reach the file only through this call; Unity also writes PlayerPrefs to disk when
        /// the application quits, and this class has no such hook.
        /// </summary>
        public static void Save()
        {
            if (_store == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_store, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Forgets the cached values: the next access reads the file under the current data path.
        internal static void Reload()
        {
            _store = null;
        }
    }
}
