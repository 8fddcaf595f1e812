// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A texture cameras draw into. Its pixels are kept as RGBA bytes (nothing is drawn but a
    /// camera's background colour); Texture2D.ReadPixels reads them.
    /// </summary>
    public sealed class RenderTexture : Texture
    {
        #region Fields
        private static RenderTexture m_Active;
        private readonly int m_Width;
        private readonly int m_Height;
        private readonly Color32[] m_Pixels;
        #endregion

        #region Constructors
        /// <summary>
        /// A render texture of the given size (depth bits are not kept).
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = System.Math.Max(1, width);
            m_Height = System.Math.Max(1, height);
            m_Pixels = new Color32[m_Width * m_Height];
        }
        #endregion

        #region Properties
        /// <summary>
        /// The render texture ReadPixels reads from (null: the screen).
        /// </summary>
        public static RenderTexture active
        {
            get { return m_Active; }
            set { m_Active = value; }
        }

        /// <summary>Width in pixels.</summary>
        public override int width
        {
            get { return m_Width; }
        }

        /// <summary>Height in pixels.</summary>
        public override int height
        {
            get { return m_Height; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A render texture of the given size (a new one: there is no pool here).
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        /// <summary>
        /// Gives a temporary render texture back: nothing to pool here.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        /// <summary>
        /// Marks the content as not needed; it is kept here.
        /// </summary>
        public void DiscardContents()
        {
        }

        /// <summary>
        /// Sets every pixel to a colour.
        /// </summary>
        internal void Fill(Color color)
        {
            Color32 value = color;
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = value;
            }
        }

        /// <summary>
        /// The pixel at (x, y), or transparent black outside.
        /// </summary>
        internal Color32 ReadPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return new Color32(0, 0, 0, 0);
            }
            return m_Pixels[y * m_Width + x];
        }
        #endregion
    }
}
