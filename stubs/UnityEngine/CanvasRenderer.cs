// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Draws a UI element; nothing is drawn here. It keeps the tint that fades set.
    /// </summary>
    public class CanvasRenderer : Component
    {
        #region Fields
        private Color m_Color = Color.white;
        #endregion

        #region Methods
        public Color GetColor()
        {
            return m_Color;
        }

        public void SetColor(Color color)
        {
            m_Color = color;
        }
        #endregion
    }
}
