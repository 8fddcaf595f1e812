// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        #region Fields
        private static int s_NextInstanceId = 1;

        [NonCopied] private int m_InstanceId;
        [NonCopied] private bool m_Destroyed;
        private string m_Name = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Gives the object a fresh instance id.
        /// </summary>
        public Object()
        {
            m_InstanceId = s_NextInstanceId++;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The object's name; a component shares the name of its GameObject.
        /// </summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>
        /// True once the object was destroyed (it then compares equal to null).
        /// </summary>
        internal bool IsDestroyed
        {
            get { return m_Destroyed; }
        }
        #endregion

        #region Name
        /// <summary>
        /// Reads the name; overridden by components to read their GameObject's name.
        /// </summary>
        internal virtual string GetName()
        {
            return m_Name;
        }

        /// <summary>
        /// Writes the name; overridden by components to write their GameObject's name.
        /// </summary>
        internal virtual void SetName(string value)
        {
            m_Name = value ?? string.Empty;
        }
        #endregion

        #region Identity
        /// <summary>
        /// A number unique to this object for the life of the process.
        /// </summary>
        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        /// <summary>
        /// Reference equality, with a destroyed object equal to null.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareObjects(this, (Object)other);
        }

        /// <summary>
        /// Hash of the instance id.
        /// </summary>
        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        /// <summary>
        /// The name followed by the type, as the engine prints objects.
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// True when the object exists and was not destroyed.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return !CompareObjects(exists, null);
        }

        /// <summary>
        /// Equality where a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        /// <summary>
        /// Inequality where a destroyed object equals null.
        /// </summary>
        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        private static bool CompareObjects(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.m_Destroyed;
            bool yNull = ReferenceEquals(y, null) || y.m_Destroyed;
            if (xNull && yNull)
            {
                return true;
            }
            if (xNull || yNull)
            {
                return false;
            }
            return ReferenceEquals(x, y);
        }
        #endregion

        #region Destruction
        /// <summary>
        /// Destroys the object at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0.0f);
        }

        /// <summary>
        /// Destroys the object after t seconds of game time (at the end of that frame).
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Destroys the object now.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            obj.DestroyNow(true);
        }

        /// <summary>
        /// Keeps the object (its root GameObject) when a scene is loaded in single mode.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (component != null)
            {
                go = component.gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.MarkDontDestroyOnLoad();
            }
        }

        /// <summary>
        /// Runs the destruction of this object; GameObjects and components override it.
        /// </summary>
        internal virtual void DestroyNow(bool callbacks)
        {
            MarkDestroyed();
        }

        /// <summary>
        /// Flags the object as destroyed.
        /// </summary>
        internal void MarkDestroyed()
        {
            m_Destroyed = true;
        }
        #endregion

        #region Finding
        /// <summary>
        /// Every live component of type T (or GameObject when T is GameObject) on an active GameObject.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    result.Add((T)(Object)go);
                    continue;
                }
                foreach (Component component in go.Components)
                {
                    T typed = component as T;
                    if (typed != null && !component.IsDestroyed)
                    {
                        result.Add(typed);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// The first live component of type T on an active GameObject, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length == 0 ? null : found[0];
        }
        #endregion

        #region Instantiate
        /// <summary>
        /// Copies the object: a GameObject with its children and components, a component with its
        /// whole GameObject, or an asset.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original);
        }

        /// <summary>
        /// Typed copy of the object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original);
        }

        /// <summary>
        /// Makes the copy of an asset (not a GameObject or component); assets with own data override it.
        /// </summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = s_NextInstanceId++;
            copy.m_Destroyed = false;
            return copy;
        }

        /// <summary>
        /// Gives a copied object a fresh id (used by the cloner for objects built by reflection).
        /// </summary>
        internal void RenewInstanceId()
        {
            m_InstanceId = s_NextInstanceId++;
            m_Destroyed = false;
        }
        #endregion
    }
}
