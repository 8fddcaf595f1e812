// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Plays sounds; nothing is heard. A clip played with Play plays until Stop, or, when it does not
    /// loop, until its length has passed; a one-shot plays for its clip's length beside it (a blank
    /// clip, of length 0, only during the frame it starts).
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        #region Fields
        private AudioClip m_Clip;
        private bool m_Loop;
        private float m_Volume = 1.0f;
        private bool m_IsPlaying;
        private float m_PlayEndTime;
        private float m_OneShotEndTime = -1.0f;
        #endregion

        #region Properties
        /// <summary>The clip that Play plays.</summary>
        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>Whether the clip starts again at its end.</summary>
        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>Volume, 0 to 1.</summary>
        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>Whether the clip or a one-shot plays.</summary>
        public bool isPlaying
        {
            get
            {
                bool clipPlays = m_IsPlaying && m_Clip != null && (m_Loop || Time.time <= m_PlayEndTime);
                return clipPlays || Time.time <= m_OneShotEndTime;
            }
        }
        #endregion

        #region Methods
        /// <summary>Plays the clip from its start.</summary>
        public void Play()
        {
            m_IsPlaying = true;
            m_PlayEndTime = Time.time + (m_Clip != null ? m_Clip.length : 0.0f);
        }

        /// <summary>Stops the clip.</summary>
        public void Stop()
        {
            m_IsPlaying = false;
        }

        /// <summary>Plays a clip once beside the source's own clip.</summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1.0f)
        {
            if (oneShot != null)
            {
                m_OneShotEndTime = Mathf.Max(m_OneShotEndTime, Time.time + oneShot.length);
            }
        }
        #endregion
    }
}
