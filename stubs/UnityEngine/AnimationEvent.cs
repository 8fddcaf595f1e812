// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A call made to the scripts of an animated GameObject when a clip passes the given time.
    /// </summary>
    public sealed class AnimationEvent
    {
        #region Fields
        private float m_Time;
        private string m_FunctionName = string.Empty;
        private string m_StringParameter = string.Empty;
        private float m_FloatParameter;
        private int m_IntParameter;
        #endregion

        #region Properties
        /// <summary>Time in the clip, in seconds.</summary>
        public float time { get { return m_Time; } set { m_Time = value; } }
        /// <summary>Name of the method called.</summary>
        public string functionName { get { return m_FunctionName; } set { m_FunctionName = value; } }
        /// <summary>String passed to the method.</summary>
        public string stringParameter { get { return m_StringParameter; } set { m_StringParameter = value; } }
        /// <summary>Float passed to the method.</summary>
        public float floatParameter { get { return m_FloatParameter; } set { m_FloatParameter = value; } }
        /// <summary>Int passed to the method.</summary>
        public int intParameter { get { return m_IntParameter; } set { m_IntParameter = value; } }
        #endregion
    }
}
