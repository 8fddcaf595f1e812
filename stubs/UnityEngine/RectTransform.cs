// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// The Transform of a UI element. AddComponent&lt;RectTransform&gt; swaps it in for the plain
    /// Transform, keeping placement and hierarchy.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// RectTransforms are made by GameObject only.
        /// </summary>
        internal RectTransform()
        {
        }
    }
}
