// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from the folder "Resources" beside the running program (AppContext.BaseDirectory).
    /// A path "XML/Flow" names the file "Resources/XML/Flow.&lt;any extension&gt;" (or without extension;
    /// a case-insensitive match is tried when no exact one exists). Files load as TextAssets; art and
    /// sound requested by type (Texture, Texture2D, AudioClip, Material, Shader) are blank placeholders
    /// named after the path's last part, as is a sound asked for with no type under "Audio/" (where no file stands);
    /// prefabs (GameObject) are engine data and load as null; a
    /// ScriptableObject type loads from "&lt;path&gt;.json", as does a component type, on an inactive object of
    /// its own. The same path and type give the same object.
    /// </summary>
    public static class Resources
    {
        #region Fields
        private static readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();
        private static readonly object m_Lock = new object();
        private static readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
        private const string AUDIO_FOLDER = "Audio/";
        #endregion

        #region Properties
        /// <summary>
        /// The Resources folder beside the running program.
        /// </summary>
        internal static string RootFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }
        #endregion

        #region Loading
        /// <summary>
        /// The asset at the path: the file as a TextAsset, or null when there is no file.
        /// </summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// The asset at the path, as the given type (see the class summary), or null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || systemTypeInstance == null)
            {
                return null;
            }
            GameObject prefab;
            if (m_Prefabs.TryGetValue(path, out prefab))
            {
                if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
                {
                    return prefab;
                }
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return prefab.GetComponent(systemTypeInstance);
                }
            }
            if (systemTypeInstance == typeof(Object))
            {
                systemTypeInstance = path.StartsWith(AUDIO_FOLDER, StringComparison.Ordinal) && ResolveFile(path, null) == null ? typeof(AudioClip) : typeof(TextAsset);
            }
            else if (systemTypeInstance == typeof(Texture))
            {
                systemTypeInstance = typeof(Texture2D);
            }
            string key = systemTypeInstance.FullName + "|" + path;
            if (systemTypeInstance == typeof(TextAsset))
            {
                string file = ResolveFile(path, null);
                if (file == null)
                {
                    return null;
                }
                key = systemTypeInstance.FullName + "|" + Path.GetFullPath(file);
            }
            lock (m_Lock)
            {
                Object cached;
                if (m_Cache.TryGetValue(key, out cached) && cached != null)
                {
                    return cached;
                }
                Object loaded = LoadUncached(path, systemTypeInstance);
                if (loaded != null)
                {
                    m_Cache[key] = loaded;
                }
                return loaded;
            }
        }

        /// <summary>
        /// The asset at the path as T, or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The TextAssets of every file in the folder at the path and its subfolders, ordered by path.
        /// </summary>
        public static Object[] LoadAll(string path)
        {
            List<Object> result = new List<Object>();
            string folder = ResolveFolder(path ?? string.Empty);
            if (folder == null)
            {
                return result.ToArray();
            }
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            string root = Path.GetFullPath(RootFolder);
            foreach (string file in files)
            {
                string relative = Path.GetRelativePath(root, file).Replace(Path.DirectorySeparatorChar, '/');
                string withoutExtension = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                Object asset = Load(withoutExtension, typeof(TextAsset));
                if (asset != null && !result.Contains(asset))
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Nothing to free here; returns a completed operation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation(null);
            operation.Complete();
            return operation;
        }

        /// <summary>
        /// The editor's part: makes the object the prefab at the path (Load gives it, and Instantiate
        /// gives an active copy). Build the object inactive, so that it runs no script, as a prefab; being an
        /// asset, it stays through scene loads.
        /// </summary>
        public static void AddPrefab(string path, GameObject prefab)
        {
            prefab.MarkDontDestroyOnLoad();
            m_Prefabs[path] = prefab;
        }

        /// <summary>
        /// Whether the object is a prefab added with AddPrefab.
        /// </summary>
        internal static bool IsPrefab(GameObject gameObject)
        {
            return m_Prefabs.ContainsValue(gameObject);
        }

        /// <summary>
        /// Forgets the loaded assets and the prefabs (for EngineLoop.Reset).
        /// </summary>
        internal static void ClearCache()
        {
            lock (m_Lock)
            {
                m_Cache.Clear();
                m_Prefabs.Clear();
            }
        }
        #endregion

        #region Resolution
        private static Object LoadUncached(string path, Type type)
        {
            string lastPart = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                string file = ResolveFile(path, null);
                return file == null ? null : new TextAsset(lastPart, File.ReadAllBytes(file));
            }
            if (type == typeof(Texture2D))
            {
                Texture2D texture = new Texture2D(4, 4);
                texture.name = lastPart;
                return texture;
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.CreatePlaceholder(lastPart);
            }
            if (type == typeof(Material))
            {
                Material material = new Material((Shader)null);
                material.name = lastPart;
                return material;
            }
            if (type == typeof(Shader))
            {
                return Shader.Find(lastPart);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = ResolveFile(path, ".json");
                if (file == null)
                {
                    return null;
                }
                ScriptableObject asset = ScriptableObject.CreateUnawakened(type);
                if (asset == null)
                {
                    return null;
                }
                asset.name = lastPart;
                JsonFiller.Fill(asset, File.ReadAllText(file));
                asset.Wake();
                return asset;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                string file = ResolveFile(path, ".json");
                if (file == null)
                {
                    return null;
                }
                GameObject holder = new GameObject(lastPart);
                holder.SetActive(false);
                holder.MarkDontDestroyOnLoad();
                Component component = holder.AddComponent(type);
                JsonFiller.Fill(component, File.ReadAllText(file));
                return component;
            }
            return null;
        }

        /// <summary>
        /// The file for a resource path with the given extension (any when null), or null.
        /// </summary>
        private static string ResolveFile(string path, string extension)
        {
            int slash = path.LastIndexOf('/');
            string folder = ResolveFolder(slash < 0 ? string.Empty : path.Substring(0, slash));
            if (folder == null)
            {
                return null;
            }
            string name = path.Substring(slash + 1);
            string found = null;
            foreach (bool ignoreCase in new bool[] { false, true })
            {
                StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                List<string> files = new List<string>(Directory.GetFiles(folder));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string fileName = Path.GetFileName(file);
                    string fileExtension = Path.GetExtension(fileName);
                    string stem = fileName.Substring(0, fileName.Length - fileExtension.Length);
                    bool nameMatches = extension == null
                        ? string.Equals(stem, name, comparison) || string.Equals(fileName, name, comparison)
                        : string.Equals(stem, name, comparison) && string.Equals(fileExtension, extension, StringComparison.OrdinalIgnoreCase);
                    if (nameMatches && !fileName.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    {
                        found = file;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// The folder for a resource folder path (exact, else case-insensitive per part), or null.
        /// </summary>
        private static string ResolveFolder(string path)
        {
            string current = RootFolder;
            if (!Directory.Exists(current))
            {
                return null;
            }
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                string exact = Path.Combine(current, part);
                if (Directory.Exists(exact))
                {
                    current = exact;
                    continue;
                }
                string match = null;
                foreach (string directory in Directory.GetDirectories(current))
                {
                    if (string.Equals(Path.GetFileName(directory), part, StringComparison.OrdinalIgnoreCase))
                    {
                        match = directory;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }
        #endregion
    }
}
