// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// 3D text. Nothing is drawn; the text and its settings are kept. Every character, space
    /// included, is characterSize wide and each line characterSize high.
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

        /// <summary>Box of the text in local space, centred on the object.</summary>
        internal Bounds LocalBounds
        {
            get
            {
                string[] lines = m_Text.Split('\n');
                int longest = 0;
                foreach (string line in lines)
                {
                    longest = System.Math.Max(longest, line.Length);
                }
                return new Bounds(Vector3.zero, new Vector3(longest * m_CharacterSize, lines.Length * m_CharacterSize, 0.0f));
            }
        }
        #endregion
    }
}
