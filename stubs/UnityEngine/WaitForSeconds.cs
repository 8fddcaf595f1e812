// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Makes a coroutine wait for a number of seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        #region Fields
        private readonly float m_Seconds;
        #endregion

        #region Constructors
        /// <summary>
        /// Waits the given number of seconds of game time (scaled by Time.timeScale).
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The wait in seconds.
        /// </summary>
        internal float Seconds
        {
            get { return m_Seconds; }
        }
        #endregion
    }
}
