// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Base of the objects a coroutine yields to wait.
    /// </summary>
    public class YieldInstruction
    {
    }
}
