// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI graphic that masks can clip; nothing is drawn here.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
