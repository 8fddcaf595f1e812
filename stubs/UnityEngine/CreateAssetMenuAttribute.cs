// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Lists a ScriptableObject type in the editor's create menu; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        /// <summary>Menu path.</summary>
        public string menuName { get; set; }
        /// <summary>Default file name.</summary>
        public string fileName { get; set; }
        /// <summary>Position in the menu.</summary>
        public int order { get; set; }
    }
}
