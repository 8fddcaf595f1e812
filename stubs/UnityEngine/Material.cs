// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A shader with its property values. Nothing is drawn; values are kept and read back. Shaders
    /// here are known by name only, so every shader is taken to declare every property: HasProperty
    /// is true, and a property never set reads as white (colours), 0 (floats, vectors) or null
    /// (textures). color is the "_Color" property and mainTexture the "_MainTex" one.
    /// </summary>
    public class Material : Object
    {
        #region Constants
        private const string MAIN_COLOR = "_Color";
        private const string MAIN_TEXTURE = "_MainTex";
        #endregion

        #region Fields
        private Shader m_Shader;
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();
        #endregion

        #region Constructors
        /// <summary>
        /// A material using the given shader.
        /// </summary>
        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        /// <summary>
        /// A copy of another material, with its shader and property values.
        /// </summary>
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            CopyPropertiesFrom(source);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The shader.
        /// </summary>
        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        /// <summary>
        /// The main colour ("_Color").
        /// </summary>
        public Color color
        {
            get { return GetColor(MAIN_COLOR); }
            set { SetColor(MAIN_COLOR, value); }
        }

        /// <summary>
        /// The main texture ("_MainTex").
        /// </summary>
        public Texture mainTexture
        {
            get
            {
                Texture texture;
                return m_Textures.TryGetValue(MAIN_TEXTURE, out texture) ? texture : null;
            }
            set { SetTexture(MAIN_TEXTURE, value); }
        }

        /// <summary>
        /// Tiling of the main texture (1, 1 unless set).
        /// </summary>
        public Vector2 mainTextureScale
        {
            get
            {
                Vector2 scale;
                return m_TextureScales.TryGetValue(MAIN_TEXTURE, out scale) ? scale : Vector2.one;
            }
            set { m_TextureScales[MAIN_TEXTURE] = value; }
        }
        #endregion

        #region Property values
        /// <summary>
        /// True: every shader here is taken to declare every property.
        /// </summary>
        public bool HasProperty(string name)
        {
            return true;
        }

        /// <summary>
        /// Sets a colour property.
        /// </summary>
        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        /// <summary>
        /// A colour property (white when never set).
        /// </summary>
        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : Color.white;
        }

        /// <summary>
        /// Sets a float property.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        /// <summary>
        /// Sets a vector property.
        /// </summary>
        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        /// <summary>
        /// Sets a matrix property.
        /// </summary>
        public void SetMatrix(string name, Matrix4x4 value)
        {
            m_Matrices[name] = value;
        }

        /// <summary>
        /// Sets a texture property.
        /// </summary>
        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        private void CopyPropertiesFrom(Material source)
        {
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Matrices = new Dictionary<string, Matrix4x4>(source.m_Matrices);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// A copy with its own property tables.
        /// </summary>
        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.CopyPropertiesFrom(this);
            return copy;
        }
        #endregion
    }
}
