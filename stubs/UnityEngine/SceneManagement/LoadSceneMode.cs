// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Single replaces the loaded scenes; Additive adds the scene to them.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
