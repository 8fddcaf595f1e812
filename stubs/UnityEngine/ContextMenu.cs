// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Adds a method to a component's editor menu; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>The menu entry.</summary>
        public readonly string menuItem;

        /// <summary>
        /// A menu entry with the given name.
        /// </summary>
        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }
}
