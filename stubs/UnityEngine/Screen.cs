// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// The screen: 1024 x 768 at 132 dpi in landscape unless a test or the player sets other values
    /// with SetResolution / SetDpi / orientation.
    /// </summary>
    public static class Screen
    {
        #region Fields
        private static int m_Width = 1024;
        private static int m_Height = 768;
        private static float m_Dpi = 132.0f;
        private static ScreenOrientation m_Orientation = ScreenOrientation.LandscapeLeft;
        #endregion

        #region Properties
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public static int width
        {
            get { return m_Width; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public static int height
        {
            get { return m_Height; }
        }

        /// <summary>
        /// Pixels per inch.
        /// </summary>
        public static float dpi
        {
            get { return m_Dpi; }
        }

        /// <summary>
        /// The screen's orientation.
        /// </summary>
        public static ScreenOrientation orientation
        {
            get { return m_Orientation; }
            set { m_Orientation = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the screen size in pixels.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Sets the pixels per inch (stand-in only, for tests).
        /// </summary>
        public static void SetDpi(float dpi)
        {
            m_Dpi = dpi;
        }
        #endregion
    }
}
