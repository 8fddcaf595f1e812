// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Logging to the console. Every line printed is also kept in History, for tests.
    /// Warnings are prefixed "Warning: ", errors "Error: ", exceptions "Exception: ".
    /// </summary>
    public static class Debug
    {
        #region Fields
        private static readonly List<string> m_History = new List<string>();
        private static readonly object m_Lock = new object();
        #endregion

        #region Properties
        /// <summary>
        /// Every line logged since the start or the last EngineLoop.Reset, as printed.
        /// </summary>
        public static List<string> History
        {
            get { return m_History; }
        }
        #endregion

        #region Logging
        /// <summary>Logs a message.</summary>
        public static void Log(object message) { Write(string.Empty, message); }
        /// <summary>Logs a message about an object.</summary>
        public static void Log(object message, Object context) { Write(string.Empty, message); }
        /// <summary>Logs a warning.</summary>
        public static void LogWarning(object message) { Write("Warning: ", message); }
        /// <summary>Logs a warning about an object.</summary>
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        /// <summary>Logs an error.</summary>
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>Logs an error about an object.</summary>
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        /// <summary>Logs a formatted message.</summary>
        public static void LogFormat(string format, params object[] args) { Write(string.Empty, string.Format(format, args)); }
        /// <summary>Logs a formatted warning.</summary>
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        /// <summary>Logs a formatted error.</summary>
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

        /// <summary>
        /// Logs an exception with its stack trace.
        /// </summary>
        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        /// <summary>
        /// Logs an exception about an object, with its stack trace.
        /// </summary>
        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception == null ? "null" : exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        private static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            lock (m_Lock)
            {
                m_History.Add(line);
                Console.Out.WriteLine(line);
            }
        }
        #endregion
    }
}
