// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A camera. Nothing is drawn; it maps between screen and world points. An orthographic camera
    /// shows orthographicSize world units from its center to the top of the screen; a perspective
    /// one a vertical field of view of 60 degrees. Render fills the target texture with the
    /// engine's default background colour.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        #region Fields
        private bool m_Orthographic;
        private float m_OrthographicSize = 5.0f;
        private float m_FieldOfView = 60.0f;
        private float m_Depth;
        private float m_Aspect = -1.0f;
        private readonly Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.0f);
        private RenderTexture m_TargetTexture;
        #endregion

        #region Properties
        /// <summary>
        /// The first enabled camera tagged "MainCamera" on an active GameObject, or null.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.GameObjectList)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>Whether the projection is orthographic.</summary>
        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        /// <summary>Half the height of the orthographic view, in world units.</summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>Drawing order among cameras.</summary>
        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        /// <summary>
        /// Width over height of the view: the target's (or the screen's) unless set.
        /// </summary>
        public float aspect
        {
            get { return m_Aspect > 0.0f ? m_Aspect : (float)pixelWidth / pixelHeight; }
            set { m_Aspect = value; }
        }

        /// <summary>Width of the view in pixels (target texture or screen).</summary>
        public int pixelWidth
        {
            get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
        }

        /// <summary>Height of the view in pixels (target texture or screen).</summary>
        public int pixelHeight
        {
            get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
        }

        /// <summary>The texture drawn into instead of the screen, or null.</summary>
        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Draws into the target texture: nothing is drawn here but the background colour.
        /// </summary>
        public void Render()
        {
            if (m_TargetTexture != null)
            {
                m_TargetTexture.Fill(m_BackgroundColor);
            }
        }

        /// <summary>
        /// The world point at a screen point (x, y in pixels; z the distance in front of the camera).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float vx = position.x / pixelWidth * 2.0f - 1.0f;
            float vy = position.y / pixelHeight * 2.0f - 1.0f;
            Vector3 local = new Vector3(vx * halfHeight * aspect, vy * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>
        /// The screen point of a world point (x, y in pixels; z the distance in front of the camera).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            if (halfHeight == 0.0f)
            {
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            }
            float vx = local.x / (halfHeight * aspect);
            float vy = local.y / halfHeight;
            return new Vector3((vx + 1.0f) * 0.5f * pixelWidth, (vy + 1.0f) * 0.5f * pixelHeight, local.z);
        }

        private float HalfHeightAt(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Sin(m_FieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }
        #endregion
    }
}
