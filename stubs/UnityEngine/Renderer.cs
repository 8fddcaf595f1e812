// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Draws an object; nothing is drawn here. It keeps its material, enabled flag and sorting, and
    /// reports bounds: the world box of its local bounds (a unit quad, 1 x 1 in x and y, centred
    /// on the object, unless localBounds is set).
    /// </summary>
    public class Renderer : Component
    {
        #region Fields
        private bool m_Enabled = true;
        private Material m_Material;
        [NonCopied] private bool m_OwnsMaterial;
        private Bounds m_LocalBounds = new Bounds(Vector3.zero, new Vector3(1.0f, 1.0f, 0.0f));
        private int m_SortingOrder;
        #endregion

        #region Properties
        /// <summary>
        /// Whether the object is drawn.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// This renderer's own material: on first use the shared one is copied (a default material
        /// is made when there is none) and the copy replaces it.
        /// </summary>
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial || m_Material == null)
                {
                    Material source = m_Material;
                    m_Material = source == null ? new Material((Shader)null) : new Material(source);
                    m_Material.name = (source == null ? "Default-Material" : source.name) + " (Instance)";
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }

        /// <summary>
        /// The material as it is, possibly shared with other renderers.
        /// </summary>
        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }

        /// <summary>
        /// Order within the sorting layer.
        /// </summary>
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>
        /// Box of the drawn shape in the object's local space.
        /// </summary>
        public Bounds localBounds
        {
            get { return m_LocalBounds; }
            set { m_LocalBounds = value; }
        }

        /// <summary>
        /// World box of the drawn shape (of the text, when the object shows a TextMesh).
        /// </summary>
        public Bounds bounds
        {
            get
            {
                TextMesh textMesh = GetComponent<TextMesh>();
                Bounds local = textMesh != null ? textMesh.LocalBounds : m_LocalBounds;
                return Bounds.FromLocal(transform, local.center, local.size);
            }
        }
        #endregion
    }
}
