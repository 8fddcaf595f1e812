// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The engine's general error.
    /// </summary>
    public class UnityException : Exception
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        public UnityException(string message) : base(message)
        {
        }
    }
}
