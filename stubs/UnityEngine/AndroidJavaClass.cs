// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A Java class reached through the bridge, for its static members (see AndroidJavaObject).
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The Java class with the given name ('/' or '.' separated).
        /// </summary>
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
