// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Fills the serialized fields of an object (public or [SerializeField], not [NonSerialized] or
    /// readonly) from JSON: numbers, booleans, strings, enums (by name or number), lists, arrays,
    /// nested [Serializable] classes and structs, engine structs such as Vector3 or Color (objects
    /// with x/y/z or r/g/b/a), and engine objects given as a Resources path string. Field names match
    /// exactly, else without case.
    /// </summary>
    internal static class JsonFiller
    {
        #region Constants
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MAX_DEPTH = 16;
        #endregion

        #region Entry point
        /// <summary>
        /// Fills the target's serialized fields from a JSON object text.
        /// </summary>
        internal static void Fill(object target, string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (document.RootElement.ValueKind == JsonValueKind.Object)
                {
                    FillFields(target, document.RootElement, 0);
                }
            }
        }
        #endregion

        #region Filling
        private static void FillFields(object target, JsonElement json, int depth)
        {
            Assembly engine = typeof(JsonFiller).Assembly;
            for (Type type = target.GetType(); type != null && type != typeof(object) && !(type.Assembly == engine && typeof(Object).IsAssignableFrom(type)); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    JsonElement value;
                    if (!TryGetProperty(json, field.Name, out value))
                    {
                        continue;
                    }
                    object converted;
                    if (TryConvert(value, field.FieldType, depth, out converted))
                    {
                        field.SetValue(target, converted);
                    }
                }
            }
        }

        /// <summary>
        /// A field name is tried exactly first, then against every property name ignoring case, so
        /// "Speed" in the JSON can fill a field named speed. Unity's JsonUtility matches field
        /// names only exactly.
        /// </summary>
        private static bool TryGetProperty(JsonElement json, string name, out JsonElement value)
        {
            if (json.TryGetProperty(name, out value))
            {
                return true;
            }
            foreach (JsonProperty property in json.EnumerateObject())
            {
                if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = property.Value;
                    return true;
                }
            }
            return false;
        }

        private static bool TryConvert(JsonElement json, Type type, int depth, out object result)
        {
            result = null;
            if (depth > MAX_DEPTH)
            {
                return false;
            }
            if (json.ValueKind == JsonValueKind.Null)
            {
                if (type.IsValueType)
                {
                    return false;
                }
                return true;
            }
            if (type == typeof(string))
            {
                result = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
                return true;
            }
            if (type == typeof(bool))
            {
                if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
                {
                    result = json.GetBoolean();
                    return true;
                }
                if (json.ValueKind == JsonValueKind.Number)
                {
                    result = json.GetDouble() != 0.0;
                    return true;
                }
                return false;
            }
            if (type.IsEnum)
            {
                if (json.ValueKind == JsonValueKind.String)
                {
                    object parsed;
                    if (Enum.TryParse(type, json.GetString(), true, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                if (json.ValueKind == JsonValueKind.Number)
                {
                    result = Enum.ToObject(type, json.GetInt64());
                    return true;
                }
                return false;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (json.ValueKind == JsonValueKind.Number)
                {
                    result = Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
                    if (type == typeof(long) || type == typeof(ulong) || type == typeof(int) || type == typeof(uint))
                    {
                        long whole;
                        if (json.TryGetInt64(out whole))
                        {
                            result = Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
                        }
                    }
                    return true;
                }
                if (json.ValueKind == JsonValueKind.String)
                {
                    try
                    {
                        result = Convert.ChangeType(json.GetString(), type, CultureInfo.InvariantCulture);
                        return true;
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                }
                return false;
            }
            // An engine object field takes a string, which is loaded here as a Resources path.
            // Unity's JsonUtility does not read object references from a path string.
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (json.ValueKind == JsonValueKind.String)
                {
                    result = Resources.Load(json.GetString(), type);
                    return true;
                }
                return false;
            }
            if (type.IsArray)
            {
                if (json.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                Type elementType = type.GetElementType();
                List<object> items = ConvertItems(json, elementType, depth);
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                result = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (json.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in ConvertItems(json, type.GetGenericArguments()[0], depth))
                {
                    list.Add(item);
                }
                result = list;
                return true;
            }
            if (json.ValueKind == JsonValueKind.Object && (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false)) && !type.IsAbstract && !type.IsInterface)
            {
                object instance = CreateInstance(type);
                FillFields(instance, json, depth + 1);
                result = instance;
                return true;
            }
            return false;
        }

        private static List<object> ConvertItems(JsonElement json, Type elementType, int depth)
        {
            List<object> items = new List<object>();
            foreach (JsonElement element in json.EnumerateArray())
            {
                object item;
                if (TryConvert(element, elementType, depth + 1, out item))
                {
                    items.Add(item);
                }
                else
                {
                    items.Add(elementType.IsValueType ? Activator.CreateInstance(elementType) : null);
                }
            }
            return items;
        }

        private static object CreateInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
        #endregion
    }
}
