// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// 3D text. Nothing is drawn; the text and its settings are kept.
    /// </summary>
    public sealed class TextMesh : Component
    {
        #region Fields
        private string m_Text = "Hello World";
        private float m_CharacterSize = 1.0f;
        #endregion

        #region Properties
        /// <summary>The text shown.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        /// <summary>Size of one character.</summary>
        public float characterSize
        {
            get { return m_CharacterSize; }
            set { m_CharacterSize = value; }
        }
        #endregion
    }
}
