// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// One call made through the Java bridge (AndroidJavaObject / AndroidJavaClass), as recorded
    /// for tests. Constructions are recorded with the method name "&lt;init&gt;".
    /// </summary>
    public sealed class AndroidJavaCall
    {
        #region Fields
        private readonly string m_ClassName;
        private readonly string m_MethodName;
        private readonly object[] m_Arguments;
        private readonly bool m_IsStatic;
        #endregion

        #region Constructors
        /// <summary>
        /// A recorded call.
        /// </summary>
        internal AndroidJavaCall(string className, string methodName, object[] arguments, bool isStatic)
        {
            m_ClassName = className;
            m_MethodName = methodName;
            m_Arguments = arguments ?? new object[0];
            m_IsStatic = isStatic;
        }
        #endregion

        #region Properties
        /// <summary>The Java class name as given to the bridge.</summary>
        public string ClassName { get { return m_ClassName; } }
        /// <summary>The method or field name.</summary>
        public string MethodName { get { return m_MethodName; } }
        /// <summary>The arguments as passed.</summary>
        public object[] Arguments { get { return m_Arguments; } }
        /// <summary>True for a static call, field read or write.</summary>
        public bool IsStatic { get { return m_IsStatic; } }
        #endregion

        #region Object
        /// <summary>
        /// "Class.method(arg, arg)".
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (object argument in m_Arguments)
            {
                parts.Add(argument == null ? "null" : System.Convert.ToString(argument, CultureInfo.InvariantCulture));
            }
            return m_ClassName + "." + m_MethodName + "(" + string.Join(", ", parts) + ")";
        }
        #endregion
    }
}
