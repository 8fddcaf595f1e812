// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marks an engine field that Instantiate must not copy (identity, hierarchy links, run-time state).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NonCopiedAttribute : Attribute
    {
    }
}
