// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A particle effect. Nothing is simulated: Play marks it playing until Stop (effects loop); its settings are kept and read back.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        #region Types
        /// <summary>
        /// One particle.
        /// </summary>
        public struct Particle
        {
            /// <summary>Position of the particle.</summary>
            public Vector3 position { get; set; }
        }
        #endregion

        #region Fields
        private float m_Duration = 5.0f;
        private bool m_EnableEmission = true;
        private float m_EmissionRate = 10.0f;
        private float m_StartSize = 1.0f;
        private Color m_StartColor = Color.white;
        [NonCopied] private bool m_Playing;
        [NonCopied] private double m_StartedAt;
        [NonCopied] private float m_TimeOffset;
        #endregion

        #region Properties
        /// <summary>
        /// Length of one cycle in seconds.
        /// </summary>
        public float duration
        {
            get { return m_Duration; }
        }

        /// <summary>
        /// True from Play until Stop (effects loop, as the engine's default).
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing; }
        }

        /// <summary>
        /// Seconds since Play.
        /// </summary>
        public float time
        {
            get { return m_Playing ? (float)(EngineLoop.GameTime - m_StartedAt) + m_TimeOffset : m_TimeOffset; }
            set
            {
                m_StartedAt = EngineLoop.GameTime;
                m_TimeOffset = value;
            }
        }

        /// <summary>
        /// Whether new particles are emitted.
        /// </summary>
        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        /// <summary>
        /// Particles emitted per second.
        /// </summary>
        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        /// <summary>
        /// Size of new particles.
        /// </summary>
        public float startSize
        {
            get { return m_StartSize; }
            set { m_StartSize = value; }
        }

        /// <summary>
        /// Colour of new particles.
        /// </summary>
        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the effect from time 0.
        /// </summary>
        public void Play()
        {
            if (!m_Playing)
            {
                m_Playing = true;
                m_StartedAt = EngineLoop.GameTime;
                m_TimeOffset = 0.0f;
            }
        }

        /// <summary>
        /// Stops the effect.
        /// </summary>
        public void Stop()
        {
            m_Playing = false;
            m_TimeOffset = 0.0f;
        }

        /// <summary>
        /// Emits a burst of particles: nothing to draw here.
        /// </summary>
        public void Emit(int count)
        {
        }

        /// <summary>
        /// Replaces the live particles: nothing to draw here.
        /// </summary>
        public void SetParticles(Particle[] particles, int size)
        {
        }
        #endregion
    }
}
