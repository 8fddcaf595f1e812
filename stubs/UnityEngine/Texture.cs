// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Base of images.
    /// </summary>
    public class Texture : Object
    {
        #region Properties
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public virtual int width
        {
            get { return 0; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public virtual int height
        {
            get { return 0; }
        }
        #endregion
    }
}
