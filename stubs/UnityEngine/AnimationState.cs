// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The playing state of one clip on an Animation: time, speed and wrap mode. The frame loop
    /// moves the time of playing states by deltaTime * speed and fires the clip's events it passes.
    /// </summary>
    [Serializable]
    public sealed class AnimationState
    {
        #region Fields
        private AnimationClip m_Clip;
        private string m_Name;
        private float m_Speed = 1.0f;
        private WrapMode m_WrapMode = WrapMode.Default;
        private Animation m_Animation;
        [NonCopied] private float m_Time;
        [NonCopied] private bool m_Playing;
        #endregion

        #region Constructors
        /// <summary>
        /// A state for a clip under a name, owned by an Animation.
        /// </summary>
        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Animation = owner;
            m_Clip = clip;
            m_Name = name;
        }

        private AnimationState()
        {
        }
        #endregion

        #region Properties
        /// <summary>The clip played.</summary>
        public AnimationClip clip { get { return m_Clip; } }

        /// <summary>The name the clip was added under.</summary>
        public string name { get { return m_Name; } set { m_Name = value; } }

        /// <summary>Playback speed; negative plays backwards, 0 holds.</summary>
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>
        /// Length of the clip in seconds.
        /// </summary>
        public float length
        {
            get { return m_Clip == null ? 0.0f : m_Clip.length; }
        }

        /// <summary>
        /// Current time in seconds.
        /// </summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        /// <summary>
        /// Current time as a fraction of the length.
        /// </summary>
        public float normalizedTime
        {
            get { return length > 0.0f ? m_Time / length : 0.0f; }
            set { m_Time = value * length; }
        }

        /// <summary>
        /// Wrap mode; Default takes the Animation's.
        /// </summary>
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        /// <summary>
        /// True while the state plays.
        /// </summary>
        public bool enabled
        {
            get { return m_Playing; }
            set { m_Playing = value; }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// True while the state plays.
        /// </summary>
        internal bool IsPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>
        /// Starts playing; from the start (or the end when playing backwards) when it was stopped.
        /// </summary>
        internal void Start()
        {
            if (!m_Playing)
            {
                m_Time = m_Speed < 0.0f ? length : 0.0f;
            }
            m_Playing = true;
        }

        /// <summary>
        /// Stops and rewinds.
        /// </summary>
        internal void Stop()
        {
            m_Playing = false;
            m_Time = 0.0f;
        }

        /// <summary>
        /// Moves time by one frame, fires the events passed, and stops a non-looping state at its end.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (!m_Playing)
            {
                return;
            }
            float previous = m_Time;
            m_Time += deltaTime * m_Speed;
            WrapMode mode = EffectiveWrapMode();
            float clipLength = length;
            bool loops = mode == WrapMode.Loop || mode == WrapMode.PingPong;
            FireEvents(previous, m_Time, clipLength, loops);
            if (loops || mode == WrapMode.ClampForever)
            {
                if (mode == WrapMode.ClampForever)
                {
                    m_Time = Mathf.Clamp(m_Time, 0.0f, clipLength);
                }
                return;
            }
            if ((m_Speed >= 0.0f && m_Time >= clipLength) || (m_Speed < 0.0f && m_Time <= 0.0f))
            {
                m_Playing = false;
                m_Time = 0.0f;
            }
        }

        private WrapMode EffectiveWrapMode()
        {
            if (m_WrapMode != WrapMode.Default)
            {
                return m_WrapMode;
            }
            return m_Animation == null ? WrapMode.Once : m_Animation.wrapMode;
        }

        private void FireEvents(float from, float to, float clipLength, bool loops)
        {
            if (m_Clip == null || m_Animation == null || from == to)
            {
                return;
            }
            AnimationEvent[] events = m_Clip.events;
            if (events.Length == 0)
            {
                return;
            }
            float low = Math.Min(from, to);
            float high = Math.Max(from, to);
            if (!loops || clipLength <= 0.0f)
            {
                foreach (AnimationEvent evt in events)
                {
                    bool passed = to > from ? evt.time > low && evt.time <= high : evt.time >= low && evt.time < high;
                    if (passed || (from == 0.0f && to > from && evt.time == 0.0f))
                    {
                        m_Animation.SendEvent(this, evt);
                    }
                }
                return;
            }
            double firstCycle = Math.Floor(low / clipLength);
            double lastCycle = Math.Floor(high / clipLength);
            for (double cycle = firstCycle; cycle <= lastCycle; cycle++)
            {
                foreach (AnimationEvent evt in events)
                {
                    double at = cycle * clipLength + evt.time;
                    if (at > low && at <= high)
                    {
                        m_Animation.SendEvent(this, evt);
                    }
                }
            }
        }
        #endregion
    }
}
