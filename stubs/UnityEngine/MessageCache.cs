// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds message methods (Awake, Update, invoked names ...) by name on a script type and its
    /// base types, public or not, and remembers the answer per type.
    /// </summary>
    internal static class MessageCache
    {
        #region Fields
        private static readonly Dictionary<(Type, string, int), MethodInfo> m_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly object m_Lock = new object();
        #endregion

        #region Lookup
        /// <summary>
        /// The instance method with the given name and parameter count declared on the type or the
        /// nearest base type, or null. Engine base classes are not searched.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            lock (m_Lock)
            {
                (Type, string, int) key = (type, name, parameterCount);
                MethodInfo method;
                if (m_Methods.TryGetValue(key, out method))
                {
                    return method;
                }
                method = Search(type, name, parameterCount);
                m_Methods[key] = method;
                return method;
            }
        }

        private static MethodInfo Search(Type type, string name, int parameterCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Assembly engine = typeof(MessageCache).Assembly;
            for (Type current = type; current != null && current.Assembly != engine; current = current.BaseType)
            {
                foreach (MethodInfo candidate in current.GetMethods(flags))
                {
                    if (candidate.Name == name && !candidate.IsGenericMethodDefinition && candidate.GetParameters().Length == parameterCount)
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Calls
        /// <summary>
        /// Calls a message on a target if its type declares it; an exception is logged, as the engine does,
        /// and does not stop the caller. Returns the method's result.
        /// </summary>
        internal static object Send(object target, string name, params object[] arguments)
        {
            int count = arguments == null ? 0 : arguments.Length;
            MethodInfo method = Find(target.GetType(), name, count);
            if (method == null)
            {
                return null;
            }
            return Call(target, method, arguments);
        }

        /// <summary>
        /// Calls a method, logging an exception it throws.
        /// </summary>
        internal static object Call(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments != null && arguments.Length == 0 ? null : arguments, null);
            }
            catch (Exception exception)
            {
                EngineLoop.ReportException(exception, target as Object);
                return null;
            }
        }
        #endregion
    }
}
