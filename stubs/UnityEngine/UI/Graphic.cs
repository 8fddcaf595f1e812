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
        /// The renderer that holds the drawn tint.
        /// </summary>
        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>
        /// Sets the drawn tint to a colour (at once: the fade's time is not simulated); without useAlpha the tint
        /// keeps its alpha. The fade acts on the canvas renderer only: color keeps its value, as in the engine.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha)
            {
                targetColor.a = canvasRenderer.GetColor().a;
            }
            canvasRenderer.SetColor(targetColor);
        }
        #endregion
    }
}
