// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Object.Instantiate: copies a GameObject with its children and components. Script fields are
    /// copied as the engine serializes them (public or [SerializeField], not [NonSerialized] or
    /// readonly, of serializable types); engine components copy their own state. References to
    /// objects inside the copied hierarchy are pointed at the copies. The copies then get Awake and
    /// OnEnable when active.
    /// </summary>
    internal static class ObjectCloner
    {
        #region Constants
        private const int MAX_DEPTH = 10;
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        #endregion

        #region Fields
        private static readonly Assembly m_EngineAssembly = typeof(ObjectCloner).Assembly;
        private static readonly object m_Skip = new object();
        #endregion

        #region Entry point
        /// <summary>
        /// Copies an object for Instantiate.
        /// </summary>
        internal static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceRoot = sourceComponent.Owner;
            }
            if (sourceRoot == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
            GameObject copyRoot = CopyGameObject(sourceRoot, map, components);
            foreach (KeyValuePair<Component, Component> pair in components)
            {
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            copyRoot.name = sourceRoot.name + "(Clone)";
            if (Resources.IsPrefab(sourceRoot))
            {
                // This stub makes the copy's root active whenever Resources.IsPrefab reports the
                // source as a prefab, whatever that root's own active state is; Unity keeps the
                // prefab root's active state, so an inactive prefab gives an inactive clone there.
                copyRoot.SetActiveSelfRaw(true);
            }
            if (copyRoot.activeInHierarchy)
            {
                copyRoot.PropagateActivation(true);
            }
            if (sourceComponent != null)
            {
                Object mapped;
                return map.TryGetValue(sourceComponent, out mapped) ? mapped : null;
            }
            return copyRoot;
        }
        #endregion

        #region Hierarchy
        private static GameObject CopyGameObject(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> components)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActiveSelfRaw(source.activeSelf);
            map[source] = copy;
            foreach (Component component in source.Components)
            {
                if (component.IsDestroyed)
                {
                    continue;
                }
                Component copiedComponent;
                if (component is Transform)
                {
                    copiedComponent = component is RectTransform ? (Component)copy.ReplaceTransformWithRect() : copy.transform;
                }
                else
                {
                    copiedComponent = GameObject.CreateComponentUnattached(component.GetType());
                    copy.AttachComponent(copiedComponent);
                }
                map[component] = copiedComponent;
                components.Add(new KeyValuePair<Component, Component>(component, copiedComponent));
            }
            foreach (Transform child in source.transform.ChildList)
            {
                GameObject childCopy = CopyGameObject(child.Owner, map, components);
                copy.transform.AddChildRaw(childCopy.transform);
                childCopy.SceneHandle = copy.SceneHandle;
            }
            return copy;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Copies the fields of source into target: engine fields all (except [NonCopied]),
        /// script fields as the engine serializes them.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == m_EngineAssembly;
                foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
                {
                    if (engine)
                    {
                        if (field.IsDefined(typeof(NonCopiedAttribute), false))
                        {
                            continue;
                        }
                    }
                    else if (!IsSerializedField(field))
                    {
                        continue;
                    }
                    object value = CloneValue(field.GetValue(source), field.FieldType, map, engine, depth);
                    if (value != m_Skip)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            // Every auto-property backing field is skipped here, even one marked with [field:
            // SerializeField]; Unity serializes such a backing field, so its value is copied by
            // Unity's Instantiate but not by this stub.
            if (field.Name.EndsWith(">k__BackingField", StringComparison.Ordinal))
            {
                return false;
            }
            return IsSerializableType(field.FieldType, 0);
        }

        private static bool IsSerializableType(Type type, int depth)
        {
            if (depth > 2)
            {
                return false;
            }
            // This stub counts decimal as serializable and copies it; Unity's serializer does not
            // support decimal, so Unity's Instantiate does not copy such a field.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.Assembly == m_EngineAssembly && !type.IsInterface)
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), depth + 1);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0], depth + 1);
            }
            if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || type == typeof(object))
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericTypeDefinition;
        }

        private static object CloneValue(object value, Type declaredType, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object engineObject = value as Object;
            if (engineObject != null || value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return value;
            }
            if (type.IsValueType && type.Assembly == m_EngineAssembly)
            {
                return value;
            }
            if (depth >= MAX_DEPTH)
            {
                return engine ? value : null;
            }
            if (type.IsArray)
            {
                Array sourceArray = (Array)value;
                Type elementType = type.GetElementType();
                Array copyArray = Array.CreateInstance(elementType, sourceArray.Length);
                for (int i = 0; i < sourceArray.Length; i++)
                {
                    object element = CloneValue(sourceArray.GetValue(i), elementType, map, engine, depth + 1);
                    copyArray.SetValue(element == m_Skip ? null : element, i);
                }
                return copyArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList copyList = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element = CloneValue(item, elementType, map, engine, depth + 1);
                    copyList.Add(element == m_Skip ? null : element);
                }
                return copyList;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = CreateInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return engine ? value : m_Skip;
        }

        private static object CreateInstance(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                return constructor.Invoke(null);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
        #endregion
    }
}
