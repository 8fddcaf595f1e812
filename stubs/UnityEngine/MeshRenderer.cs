// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Draws a mesh; nothing is drawn here (see Renderer).
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }
}
