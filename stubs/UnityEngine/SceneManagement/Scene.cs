// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A handle to a loaded (or once loaded) scene.
    /// </summary>
    public struct Scene : IEquatable<Scene>
    {
        #region Fields
        private readonly int m_Handle;
        #endregion

        #region Constructors
        /// <summary>
        /// A scene by its handle.
        /// </summary>
        internal Scene(int handle)
        {
            m_Handle = handle;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The internal handle.
        /// </summary>
        internal int handle
        {
            get { return m_Handle; }
        }

        /// <summary>
        /// The scene's name.
        /// </summary>
        public string name
        {
            get { return SceneManager.NameOf(m_Handle); }
        }

        /// <summary>
        /// True while the scene is loaded.
        /// </summary>
        public bool isLoaded
        {
            get { return SceneManager.IsLoadedHandle(m_Handle); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The root GameObjects of the scene (those created while it was the active scene).
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.transform.parent == null && go.scene.m_Handle == m_Handle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }
        #endregion

        #region Equality
        /// <summary>Same handle.</summary>
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        /// <summary>Same handle.</summary>
        public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
        /// <summary>The handle.</summary>
        public override int GetHashCode() { return m_Handle; }
        /// <summary>Same handle.</summary>
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        /// <summary>Different handles.</summary>
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        #endregion
    }
}
