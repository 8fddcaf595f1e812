// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Game time, advanced by the frame loop (EngineLoop) by a fixed step each frame.
    /// </summary>
    public static class Time
    {
        #region Fields
        private static float m_TimeScale = 1.0f;
        #endregion

        #region Properties
        /// <summary>
        /// Seconds of game time since the start (scaled by timeScale).
        /// </summary>
        public static float time
        {
            get { return (float)EngineLoop.GameTime; }
        }

        /// <summary>
        /// Game seconds of the current frame: the fixed step times timeScale.
        /// </summary>
        public static float deltaTime
        {
            get { return EngineLoop.FrameStep * m_TimeScale; }
        }

        /// <summary>
        /// Speed of game time: 1 is normal, 0 stops it.
        /// </summary>
        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value < 0.0f ? 0.0f : value; }
        }

        /// <summary>
        /// Number of frames run so far.
        /// </summary>
        public static int frameCount
        {
            get { return EngineLoop.FrameCount; }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Back to the start values (for EngineLoop.Reset).
        /// </summary>
        internal static void ResetScale()
        {
            m_TimeScale = 1.0f;
        }
        #endregion
    }
}
