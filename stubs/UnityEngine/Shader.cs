// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader, known by name only (nothing is drawn here).
    /// </summary>
    public sealed class Shader : Object
    {
        #region Fields
        private static readonly Dictionary<string, Shader> m_Shaders = new Dictionary<string, Shader>();
        #endregion

        #region Constructors
        private Shader()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The shader with the given name; the same object for the same name (null for a null or
        /// empty name).
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (m_Shaders)
            {
                Shader shader;
                if (!m_Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    m_Shaders[name] = shader;
                }
                return shader;
            }
        }
        #endregion
    }
}
