// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The Java bridge. Java cannot run here: every call is recorded in Calls and in AllCalls. When
    /// a .NET type in a loaded assembly has the Java class's full name ('/' read as '.', '$' as a
    /// nested type), calls are forwarded to it: the constructor builds an instance, Call/Get/Set
    /// reach its instance members, CallStatic/GetStatic/SetStatic its static ones. Bridge objects
    /// passed as arguments are unwrapped; a result asked for as AndroidJavaObject is wrapped.
    /// Without such a type (or member) calls return default(T).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        #region Constants
        private const BindingFlags INSTANCE_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags STATIC_FLAGS = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        #endregion

        #region Fields
        private static readonly List<AndroidJavaCall> m_AllCalls = new List<AndroidJavaCall>();
        private readonly List<AndroidJavaCall> m_Calls = new List<AndroidJavaCall>();
        private readonly string m_ClassName;
        private readonly Type m_TargetType;
        private readonly object m_Target;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds an instance of the Java class (of its .NET stand-in when one exists).
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_TargetType = FindType(className);
            Record("<init>", args, false);
            if (m_TargetType != null)
            {
                m_Target = Construct(m_TargetType, Unwrap(args));
            }
        }

        /// <summary>
        /// A bridge object for a class only (AndroidJavaClass).
        /// </summary>
        internal AndroidJavaObject(string className, bool classOnly)
        {
            m_ClassName = className;
            m_TargetType = FindType(className);
        }

        /// <summary>
        /// Wraps a .NET object returned by a stand-in.
        /// </summary>
        internal AndroidJavaObject(object target)
        {
            m_Target = target;
            m_TargetType = target.GetType();
            m_ClassName = m_TargetType.FullName;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Every bridge call made since the start or the last EngineLoop.Reset.
        /// </summary>
        public static List<AndroidJavaCall> AllCalls
        {
            get { return m_AllCalls; }
        }

        /// <summary>
        /// The calls made on this object.
        /// </summary>
        public List<AndroidJavaCall> Calls
        {
            get { return m_Calls; }
        }

        /// <summary>
        /// The .NET object the calls are forwarded to, or null.
        /// </summary>
        internal object Target
        {
            get { return m_Target; }
        }
        #endregion

        #region Instance members
        /// <summary>Calls an instance method.</summary>
        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args, false);
            Invoke(false, methodName, args, typeof(void));
        }

        /// <summary>Calls an instance method and returns its result.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args, false);
            return ConvertResult<ReturnType>(Invoke(false, methodName, args, typeof(ReturnType)));
        }

        /// <summary>Reads an instance field.</summary>
        public FieldType Get<FieldType>(string fieldName)
        {
            Record(fieldName, null, false);
            return ConvertResult<FieldType>(ReadMember(false, fieldName));
        }

        /// <summary>Writes an instance field.</summary>
        public void Set<FieldType>(string fieldName, FieldType val)
        {
            Record(fieldName, new object[] { val }, false);
            WriteMember(false, fieldName, val);
        }
        #endregion

        #region Static members
        /// <summary>Calls a static method.</summary>
        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args, true);
            Invoke(true, methodName, args, typeof(void));
        }

        /// <summary>Calls a static method and returns its result.</summary>
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args, true);
            return ConvertResult<ReturnType>(Invoke(true, methodName, args, typeof(ReturnType)));
        }

        /// <summary>Reads a static field.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, null, true);
            return ConvertResult<FieldType>(ReadMember(true, fieldName));
        }

        /// <summary>Writes a static field.</summary>
        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            Record(fieldName, new object[] { val }, true);
            WriteMember(true, fieldName, val);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Releases the Java reference: nothing to release here.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion

        #region Dispatch
        private void Record(string name, object[] args, bool isStatic)
        {
            AndroidJavaCall call = new AndroidJavaCall(m_ClassName, name, args == null ? null : (object[])args.Clone(), isStatic);
            m_Calls.Add(call);
            lock (m_AllCalls)
            {
                m_AllCalls.Add(call);
            }
        }

        private static Type FindType(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            string name = className.Replace('/', '.').Replace('$', '+');
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        private static object[] Unwrap(object[] args)
        {
            if (args == null)
            {
                return new object[0];
            }
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject wrapped = args[i] as AndroidJavaObject;
                result[i] = wrapped != null ? wrapped.m_Target : args[i];
            }
            return result;
        }

        private static object Construct(Type type, object[] args)
        {
            foreach (ConstructorInfo constructor in type.GetConstructors(INSTANCE_FLAGS))
            {
                object[] converted;
                if (TryMatch(constructor.GetParameters(), args, out converted))
                {
                    return constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, converted, null);
                }
            }
            // When no constructor matches, this stub only logs an error and leaves the target
            // null, so later instance calls give default values; Unity throws an
            // AndroidJavaException when the Java constructor cannot be found.
            Debug.LogError("AndroidJavaObject: no constructor of " + type.FullName + " takes " + args.Length + " argument(s).");
            return null;
        }

        private object Invoke(bool isStatic, string methodName, object[] args, Type returnType)
        {
            object target = isStatic ? null : m_Target;
            if (m_TargetType == null || (!isStatic && m_Target == null))
            {
                return null;
            }
            object[] unwrapped = Unwrap(args);
            foreach (MethodInfo method in m_TargetType.GetMethods(isStatic ? STATIC_FLAGS : INSTANCE_FLAGS))
            {
                if (method.Name != methodName || method.IsGenericMethodDefinition)
                {
                    continue;
                }
                object[] converted;
                if (TryMatch(method.GetParameters(), unwrapped, out converted))
                {
                    // An exception thrown by the forwarded method reaches the caller as the .NET
                    // exception itself, because DoNotWrapExceptions keeps it from being wrapped in
                    // TargetInvocationException; Unity raises an exception from the Java side as
                    // an AndroidJavaException instead.
                    return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, converted, null);
                }
            }
            // When no method matches, this stub logs an error and returns null, so Call<T> and
            // CallStatic<T> give default(T); Unity throws an AndroidJavaException when the Java
            // method is not found.
            Debug.LogError("AndroidJavaObject: " + m_TargetType.FullName + " has no " + (isStatic ? "static " : string.Empty) + "method " + methodName + " taking " + unwrapped.Length + " argument(s).");
            return null;
        }

        private object ReadMember(bool isStatic, string name)
        {
            object target = isStatic ? null : m_Target;
            if (m_TargetType == null || (!isStatic && m_Target == null))
            {
                return null;
            }
            BindingFlags flags = isStatic ? STATIC_FLAGS : INSTANCE_FLAGS;
            FieldInfo field = m_TargetType.GetField(name, flags);
            if (field != null)
            {
                return field.GetValue(target);
            }
            PropertyInfo property = m_TargetType.GetProperty(name, flags);
            if (property != null && property.CanRead)
            {
                return property.GetValue(target);
            }
            // When no field or property matches, this stub logs and reads as default(T), where
            // Unity throws an AndroidJavaException for a field it cannot find.
            Debug.LogError("AndroidJavaObject: " + m_TargetType.FullName + " has no " + (isStatic ? "static " : string.Empty) + "field " + name + ".");
            return null;
        }

        private void WriteMember(bool isStatic, string name, object value)
        {
            object target = isStatic ? null : m_Target;
            if (m_TargetType == null || (!isStatic && m_Target == null))
            {
                return;
            }
            BindingFlags flags = isStatic ? STATIC_FLAGS : INSTANCE_FLAGS;
            object unwrapped = Unwrap(new object[] { value })[0];
            FieldInfo field = m_TargetType.GetField(name, flags);
            if (field != null)
            {
                field.SetValue(target, ConvertTo(unwrapped, field.FieldType));
                return;
            }
            PropertyInfo property = m_TargetType.GetProperty(name, flags);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, ConvertTo(unwrapped, property.PropertyType));
                return;
            }
            // An unknown field here is only logged and the write is dropped; Unity throws an
            // AndroidJavaException instead.
            Debug.LogError("AndroidJavaObject: " + m_TargetType.FullName + " has no " + (isStatic ? "static " : string.Empty) + "field " + name + ".");
        }

        private static bool TryMatch(ParameterInfo[] parameters, object[] args, out object[] converted)
        {
            converted = null;
            if (parameters.Length != args.Length)
            {
                return false;
            }
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object arg = args[i];
                if (arg == null)
                {
                    if (type.IsValueType)
                    {
                        return false;
                    }
                    result[i] = null;
                    continue;
                }
                if (type.IsInstanceOfType(arg))
                {
                    result[i] = arg;
                    continue;
                }
                if ((type.IsPrimitive || type.IsEnum) && (arg.GetType().IsPrimitive || arg.GetType().IsEnum))
                {
                    result[i] = ConvertTo(arg, type);
                    continue;
                }
                return false;
            }
            converted = result;
            return true;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static T ConvertResult<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            if (result is T)
            {
                return (T)result;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result);
            }
            return (T)ConvertTo(result, typeof(T));
        }
        #endregion
    }
}
