// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A tooltip for a field in the editor; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        /// <summary>The tooltip text.</summary>
        public readonly string tooltip;

        /// <summary>
        /// A tooltip with the given text.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }
}
