// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A heading shown above fields in the editor; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>The heading text.</summary>
        public readonly string header;

        /// <summary>
        /// A heading with the given text.
        /// </summary>
        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
