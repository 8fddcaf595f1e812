// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A rectangle of a texture used as a 2D image.
    /// </summary>
    public sealed class Sprite : Object
    {
        #region Fields
        private Texture2D m_Texture;
        private Rect m_Rect;
        #endregion

        #region Constructors
        private Sprite()
        {
        }
        #endregion

        #region Properties
        /// <summary>The texture the sprite is cut from.</summary>
        public Texture2D texture
        {
            get { return m_Texture; }
        }

        /// <summary>The rectangle of the texture, in pixels.</summary>
        public Rect rect
        {
            get { return m_Rect; }
        }
        #endregion

        #region Creation
        /// <summary>
        /// A sprite showing a rectangle of a texture, with a pivot given as a fraction of the rectangle.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.name = texture == null ? string.Empty : texture.name;
            return sprite;
        }
        #endregion
    }
}
