// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Local or world coordinates for Translate and Rotate.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
