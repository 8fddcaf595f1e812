// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An animation's data. There are no curves here: a clip has a name, a length (settable, as
    /// the stand-in has no curves to measure) and its events.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        #region Fields
        private float m_Length;
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        #endregion

        #region Properties
        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float length
        {
            get { return m_Length; }
            set { m_Length = value < 0.0f ? 0.0f : value; }
        }

        /// <summary>
        /// The events, sorted by time (a copy); set replaces them all.
        /// </summary>
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set
            {
                m_Events.Clear();
                if (value != null)
                {
                    foreach (AnimationEvent evt in value)
                    {
                        AddEvent(evt);
                    }
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds an event, fired when a playing state passes its time.
        /// </summary>
        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null)
            {
                return;
            }
            m_Events.Add(evt);
            m_Events.Sort((a, b) => a.time.CompareTo(b.time));
        }
        #endregion
    }
}
