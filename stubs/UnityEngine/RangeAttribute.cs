// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Limits a numeric field to a range in the editor; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>Lowest value.</summary>
        public readonly float min;
        /// <summary>Highest value.</summary>
        public readonly float max;

        /// <summary>
        /// A range from min to max.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
