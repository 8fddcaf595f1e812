// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Small key/value settings, kept in memory and written by Save (and Application.Quit) to the
    /// JSON file "PlayerPrefs.json" in Application.persistentDataPath. The file is read on first use
    /// and read again whenever persistentDataPath changes (tests point it at their own folder).
    /// </summary>
    public static class PlayerPrefs
    {
        #region Types
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        #endregion

        #region Constants
        /// <summary>
        /// File name of the stored settings inside persistentDataPath.
        /// </summary>
        public const string FileName = "PlayerPrefs.json";
        #endregion

        #region Fields
        private static readonly object m_Lock = new object();
        private static Store m_Store;
        private static string m_LoadedFolder;
        private static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
        };
        #endregion

        #region Int
        /// <summary>Stores an int.</summary>
        public static void SetInt(string key, int value)
        {
            lock (m_Lock)
            {
                Store store = Current();
                RemoveKey(store, key);
                store.Ints[key] = value;
            }
        }

        /// <summary>The stored int, or 0.</summary>
        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        /// <summary>The stored int, or defaultValue when the key holds no int.</summary>
        public static int GetInt(string key, int defaultValue)
        {
            lock (m_Lock)
            {
                int value;
                return Current().Ints.TryGetValue(key, out value) ? value : defaultValue;
            }
        }
        #endregion

        #region Float
        /// <summary>Stores a float.</summary>
        public static void SetFloat(string key, float value)
        {
            lock (m_Lock)
            {
                Store store = Current();
                RemoveKey(store, key);
                store.Floats[key] = value;
            }
        }

        /// <summary>The stored float, or 0.</summary>
        public static float GetFloat(string key)
        {
            return GetFloat(key, 0.0f);
        }

        /// <summary>The stored float, or defaultValue when the key holds no float.</summary>
        public static float GetFloat(string key, float defaultValue)
        {
            lock (m_Lock)
            {
                float value;
                return Current().Floats.TryGetValue(key, out value) ? value : defaultValue;
            }
        }
        #endregion

        #region String
        /// <summary>Stores a string.</summary>
        public static void SetString(string key, string value)
        {
            lock (m_Lock)
            {
                Store store = Current();
                RemoveKey(store, key);
                store.Strings[key] = value ?? string.Empty;
            }
        }

        /// <summary>The stored string, or "".</summary>
        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>The stored string, or defaultValue when the key holds no string.</summary>
        public static string GetString(string key, string defaultValue)
        {
            lock (m_Lock)
            {
                string value;
                return Current().Strings.TryGetValue(key, out value) ? value : defaultValue;
            }
        }
        #endregion

        #region Keys
        /// <summary>True when the key holds a value of any kind.</summary>
        public static bool HasKey(string key)
        {
            lock (m_Lock)
            {
                Store store = Current();
                return store.Ints.ContainsKey(key) || store.Floats.ContainsKey(key) || store.Strings.ContainsKey(key);
            }
        }

        /// <summary>Removes the key.</summary>
        public static void DeleteKey(string key)
        {
            lock (m_Lock)
            {
                RemoveKey(Current(), key);
            }
        }

        /// <summary>Removes every key.</summary>
        public static void DeleteAll()
        {
            lock (m_Lock)
            {
                Store store = Current();
                store.Ints.Clear();
                store.Floats.Clear();
                store.Strings.Clear();
            }
        }

        /// <summary>Writes the settings to the file.</summary>
        public static void Save()
        {
            lock (m_Lock)
            {
                Store store = Current();
                string path = Path.Combine(m_LoadedFolder, FileName);
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, JsonSerializer.Serialize(store, m_JsonOptions));
                File.Move(temporary, path, true);
            }
        }
        #endregion

        #region Storage
        private static void RemoveKey(Store store, string key)
        {
            store.Ints.Remove(key);
            store.Floats.Remove(key);
            store.Strings.Remove(key);
        }

        private static Store Current()
        {
            string folder = Application.persistentDataPath;
            if (m_Store == null || !string.Equals(folder, m_LoadedFolder, StringComparison.Ordinal))
            {
                m_LoadedFolder = folder;
                m_Store = Load(Path.Combine(folder, FileName));
            }
            return m_Store;
        }

        private static Store Load(string path)
        {
            if (!File.Exists(path))
            {
                return new Store();
            }
            try
            {
                Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), m_JsonOptions);
                return store ?? new Store();
            }
            catch (JsonException exception)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + exception.Message);
                return new Store();
            }
        }
        #endregion
    }
}
