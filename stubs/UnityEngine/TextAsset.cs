// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A text or data file loaded through Resources.
    /// </summary>
    public class TextAsset : Object
    {
        #region Fields
        private readonly byte[] m_Bytes;
        private string m_Text;
        #endregion

        #region Constructors
        /// <summary>
        /// A text asset holding the given text.
        /// </summary>
        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }

        /// <summary>
        /// A text asset holding a file's bytes.
        /// </summary>
        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The content as text (UTF-8, or the encoding named by a byte order mark, which is dropped).
        /// </summary>
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                    {
                        m_Text = reader.ReadToEnd();
                    }
                }
                return m_Text;
            }
        }

        /// <summary>
        /// The raw content.
        /// </summary>
        public byte[] bytes
        {
            get { return m_Bytes; }
        }
        #endregion

        #region Object
        /// <summary>
        /// The text, as the engine prints a text asset.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
        #endregion
    }
}
