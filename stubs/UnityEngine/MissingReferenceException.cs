// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Thrown when a destroyed or detached engine object is used.
    /// </summary>
    public class MissingReferenceException : Exception
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
