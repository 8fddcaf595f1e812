// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI image showing a sprite; nothing is drawn here. It keeps its sprite and colour.
    /// </summary>
    public class Image : MaskableGraphic
    {
        #region Fields
        [SerializeField] private Sprite m_Sprite;
        #endregion

        #region Properties
        /// <summary>
        /// The sprite shown.
        /// </summary>
        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
        #endregion
    }
}
