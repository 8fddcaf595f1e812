// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene loading. Scenes are empty (their content is engine data, not written here): a load
    /// records the scene, makes it loaded and raises sceneLoaded. As in the engine, LoadScene and
    /// LoadSceneAsync complete at the start of the next frame. A single-mode load first destroys the
    /// objects of the loaded scenes (except DontDestroyOnLoad ones) and unloads those scenes, then
    /// makes the new scene the active one; an additive load keeps the active scene. GameObjects
    /// created while sceneLoaded is raised belong to the scene being loaded. The first scene,
    /// loaded at start, is named "Main".
    /// </summary>
    public static class SceneManager
    {
        #region Types
        private sealed class SceneRecord
        {
            internal int m_Handle;
            internal string m_Name;
            internal bool m_Loaded;
        }
        #endregion

        #region Constants
        /// <summary>
        /// Name of the scene that is loaded at start.
        /// </summary>
        public const string FirstSceneName = "Main";
        #endregion

        #region Fields
        private static readonly List<SceneRecord> m_Scenes = new List<SceneRecord>();
        private static readonly List<string> m_LoadedSceneNames = new List<string>();
        private static readonly List<AsyncOperation> m_Pending = new List<AsyncOperation>();
        private static int m_NextHandle;
        private static int m_ActiveHandle;
        private static int m_CreationHandle;
        #endregion

        #region Constructors
        static SceneManager()
        {
            ResetState();
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised when a scene finished loading.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Raised when a scene was unloaded.
        /// </summary>
        public static event Action<Scene> sceneUnloaded;
        #endregion

        #region Properties
        /// <summary>
        /// Names of the scenes loaded since the start or the last EngineLoop.Reset, in load order
        /// (recorded when each load completes).
        /// </summary>
        public static List<string> LoadedSceneNames
        {
            get { return m_LoadedSceneNames; }
        }

        /// <summary>
        /// Handle of the scene that new GameObjects join.
        /// </summary>
        internal static int ActiveSceneHandle
        {
            get { return m_CreationHandle != 0 ? m_CreationHandle : m_ActiveHandle; }
        }

        /// <summary>
        /// Handle of the scene of DontDestroyOnLoad objects.
        /// </summary>
        internal static int DontDestroyOnLoadHandle
        {
            get { return -1; }
        }
        #endregion

        #region Queries
        /// <summary>
        /// The active scene.
        /// </summary>
        public static Scene GetActiveScene()
        {
            return new Scene(m_ActiveHandle);
        }

        /// <summary>
        /// Name of the scene with the given handle, or null.
        /// </summary>
        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyOnLoadHandle)
            {
                return "DontDestroyOnLoad";
            }
            SceneRecord record = Find(handle);
            return record == null ? null : record.m_Name;
        }

        /// <summary>
        /// True when the scene with the given handle is loaded.
        /// </summary>
        internal static bool IsLoadedHandle(int handle)
        {
            if (handle == DontDestroyOnLoadHandle)
            {
                return true;
            }
            SceneRecord record = Find(handle);
            return record != null && record.m_Loaded;
        }

        private static SceneRecord Find(int handle)
        {
            foreach (SceneRecord record in m_Scenes)
            {
                if (record.m_Handle == handle)
                {
                    return record;
                }
            }
            return null;
        }
        #endregion

        #region Loading
        /// <summary>
        /// Loads a scene in single mode at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Loads a scene at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }

        /// <summary>
        /// Loads a scene in single mode; the operation completes at the start of the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Loads a scene; the operation completes at the start of the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation(() => CompleteLoad(sceneName, mode));
            m_Pending.Add(operation);
            return operation;
        }

        /// <summary>
        /// Unloads the loaded scene with the given name; completes at the start of the next frame.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation(() =>
            {
                for (int i = m_Scenes.Count - 1; i >= 0; i--)
                {
                    if (m_Scenes[i].m_Loaded && m_Scenes[i].m_Name == sceneName)
                    {
                        Unload(m_Scenes[i]);
                        return;
                    }
                }
            });
            m_Pending.Add(operation);
            return operation;
        }

        /// <summary>
        /// Unloads a loaded scene; completes at the start of the next frame.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            AsyncOperation operation = new AsyncOperation(() =>
            {
                SceneRecord record = Find(scene.handle);
                if (record != null && record.m_Loaded)
                {
                    Unload(record);
                }
            });
            m_Pending.Add(operation);
            return operation;
        }

        private static void CompleteLoad(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneRecord old in m_Scenes.ToArray())
                {
                    if (old.m_Loaded)
                    {
                        Unload(old);
                    }
                }
            }
            SceneRecord record = new SceneRecord();
            record.m_Handle = ++m_NextHandle;
            record.m_Name = sceneName;
            record.m_Loaded = true;
            m_Scenes.Add(record);
            if (mode == LoadSceneMode.Single || m_ActiveHandle == 0)
            {
                m_ActiveHandle = record.m_Handle;
            }
            m_LoadedSceneNames.Add(sceneName);
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null)
            {
                int previous = m_CreationHandle;
                m_CreationHandle = record.m_Handle;
                try
                {
                    handler(new Scene(record.m_Handle), mode);
                }
                finally
                {
                    m_CreationHandle = previous;
                }
            }
        }

        private static void Unload(SceneRecord record)
        {
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (!go.IsDestroyed && go.transform.parent == null && !go.IsDontDestroyOnLoad && go.SceneHandle == record.m_Handle)
                {
                    go.DestroyNow(true);
                }
            }
            record.m_Loaded = false;
            if (m_ActiveHandle == record.m_Handle)
            {
                m_ActiveHandle = 0;
                for (int i = m_Scenes.Count - 1; i >= 0; i--)
                {
                    if (m_Scenes[i].m_Loaded)
                    {
                        m_ActiveHandle = m_Scenes[i].m_Handle;
                        break;
                    }
                }
            }
            Action<Scene> handler = sceneUnloaded;
            if (handler != null)
            {
                handler(new Scene(record.m_Handle));
            }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Completes the loads and unloads asked for before this frame.
        /// </summary>
        internal static void CompletePendingOperations()
        {
            if (m_Pending.Count == 0)
            {
                return;
            }
            AsyncOperation[] due = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (AsyncOperation operation in due)
            {
                try
                {
                    operation.Complete();
                }
                catch (Exception exception)
                {
                    EngineLoop.ReportException(exception, null);
                }
            }
        }

        /// <summary>
        /// Back to one loaded first scene, no pending loads, no records and no event subscribers
        /// (for EngineLoop.Reset).
        /// </summary>
        internal static void ResetState()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            m_Scenes.Clear();
            m_Pending.Clear();
            m_LoadedSceneNames.Clear();
            m_NextHandle = 0;
            m_CreationHandle = 0;
            SceneRecord first = new SceneRecord();
            first.m_Handle = ++m_NextHandle;
            first.m_Name = FirstSceneName;
            first.m_Loaded = true;
            m_Scenes.Add(first);
            m_ActiveHandle = first.m_Handle;
        }
        #endregion
    }
}
