// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A pending MonoBehaviour.Invoke or InvokeRepeating call.
    /// </summary>
    internal sealed class InvokeEntry
    {
        #region Fields
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly double m_RepeatRate;
        internal double m_DueTime;
        internal bool m_Cancelled;
        #endregion

        #region Constructors
        /// <summary>
        /// A call of methodName on owner in delay seconds of game time, repeated every repeatRate
        /// seconds when repeatRate is positive.
        /// </summary>
        internal InvokeEntry(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_DueTime = EngineLoop.GameTime + System.Math.Max(0.0f, delay);
            m_RepeatRate = repeatRate;
        }
        #endregion
    }
}
