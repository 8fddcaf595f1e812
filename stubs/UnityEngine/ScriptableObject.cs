// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A data object not attached to a GameObject. CreateInstance runs its Awake and OnEnable;
    /// destruction runs OnDisable and OnDestroy.
    /// </summary>
    public class ScriptableObject : Object
    {
        #region Creation
        /// <summary>
        /// Creates an instance of T and runs its Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// Creates an instance of the given type and runs its Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = CreateUnawakened(type);
            if (instance != null)
            {
                instance.Wake();
            }
            return instance;
        }

        /// <summary>
        /// Creates an instance without running its messages (Resources fills it first).
        /// </summary>
        internal static ScriptableObject CreateUnawakened(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.FullName) + " couldn't be created because it is not a ScriptableObject type.");
                return null;
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Runs Awake then OnEnable.
        /// </summary>
        internal void Wake()
        {
            MessageCache.Send(this, "Awake");
            if (!IsDestroyed)
            {
                MessageCache.Send(this, "OnEnable");
            }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Runs OnDisable then OnDestroy, then flags the object destroyed.
        /// </summary>
        internal override void DestroyNow(bool callbacks)
        {
            if (IsDestroyed)
            {
                return;
            }
            if (callbacks)
            {
                MessageCache.Send(this, "OnDisable");
                MessageCache.Send(this, "OnDestroy");
            }
            MarkDestroyed();
        }

        /// <summary>
        /// A copy with the serialized fields of this one; its Awake and OnEnable run.
        /// </summary>
        internal override Object CloneAsset()
        {
            ScriptableObject copy = CreateUnawakened(GetType());
            ObjectCloner.CopyFields(this, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.Wake();
            return copy;
        }
        #endregion
    }
}
