// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Editor drawing aids; nothing is drawn here.
    /// </summary>
    public static class Gizmos
    {
        /// <summary>
        /// Colour of the next drawings.
        /// </summary>
        public static Color color { get; set; }

        /// <summary>
        /// Draws a sphere: nothing to draw here.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
