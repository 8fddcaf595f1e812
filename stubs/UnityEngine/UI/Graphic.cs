// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine.UI
{
    /// <summary>
    /// Base of UI elements that draw something; nothing is drawn here. It keeps its colour.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        #region Fields
        [SerializeField] private Color m_Color = Color.white;
        #endregion

        #region Properties
        /// <summary>
        /// The element's colour.
        /// </summary>
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fades the drawn tint toward a colour. The fade acts on what is drawn only (color keeps its
        /// value, as in the engine) and nothing is drawn here.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }
        #endregion
    }
}
