// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A sound. No audio here: a clip has a name and a length in seconds (0: placeholders carry no sound).
    /// </summary>
    public sealed class AudioClip : Object
    {
        #region Fields
        private float m_Length;
        #endregion

        #region Constructors
        private AudioClip()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Length in seconds.
        /// </summary>
        public float length
        {
            get { return m_Length; }
        }
        #endregion

        #region Creation
        /// <summary>
        /// The blank clip that Resources gives for a sound path.
        /// </summary>
        internal static AudioClip CreatePlaceholder(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
        #endregion
    }
}
