// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        #region Fields
        [NonCopied] private GameObject m_GameObject;
        #endregion

        #region Properties
        /// <summary>
        /// The GameObject this component is attached to.
        /// </summary>
        public GameObject gameObject
        {
            get
            {
                CheckAlive();
                return m_GameObject;
            }
        }

        /// <summary>
        /// The Transform of the GameObject this component is attached to.
        /// </summary>
        public Transform transform
        {
            get
            {
                CheckAlive();
                return m_GameObject.transform;
            }
        }

        /// <summary>
        /// The owning GameObject without the destroyed check (for the engine's own use).
        /// </summary>
        internal GameObject Owner
        {
            get { return m_GameObject; }
        }
        #endregion

        #region Name
        /// <summary>
        /// A component is named after its GameObject.
        /// </summary>
        internal override string GetName()
        {
            return m_GameObject == null ? base.GetName() : m_GameObject.name;
        }

        /// <summary>
        /// Renaming a component renames its GameObject.
        /// </summary>
        internal override void SetName(string value)
        {
            if (m_GameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }
        #endregion

        #region Component lookups
        /// <summary>
        /// The first component of type T on the same GameObject.
        /// </summary>
        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The first component of the given type on the same GameObject.
        /// </summary>
        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        /// <summary>
        /// All components of type T on the same GameObject.
        /// </summary>
        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        /// <summary>
        /// The first component of type T on the GameObject or its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// The first component of type T on the GameObject or its children.
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        /// <summary>
        /// All components of type T on the GameObject and its active children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// All components of type T on the GameObject and its children.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// The first component of type T on the GameObject or its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Binds the component to its GameObject.
        /// </summary>
        internal void Attach(GameObject owner)
        {
            m_GameObject = owner;
        }

        /// <summary>
        /// Called when the component becomes active in the hierarchy (first Awake, then OnEnable).
        /// </summary>
        internal virtual void OnHierarchyActivated()
        {
        }

        /// <summary>
        /// Called when the component stops being active in the hierarchy (OnDisable).
        /// </summary>
        internal virtual void OnHierarchyDeactivated()
        {
        }

        /// <summary>
        /// Runs OnDestroy when the component had been awoken.
        /// </summary>
        internal virtual void RunDestroyCallback()
        {
        }

        /// <summary>
        /// Drops the component's run-time links and flags it destroyed.
        /// </summary>
        internal virtual void ReleaseForDestroy()
        {
            MarkDestroyed();
            EngineLoop.UnregisterComponent(this);
        }

        /// <summary>
        /// Destroys only this component: OnDisable, OnDestroy, then removal from its GameObject.
        /// </summary>
        internal override void DestroyNow(bool callbacks)
        {
            if (IsDestroyed)
            {
                return;
            }
            if (this is Transform && m_GameObject != null && !m_GameObject.IsDestroyed)
            {
                Debug.LogError("Can't destroy Transform component of '" + m_GameObject.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (callbacks)
            {
                if (m_GameObject != null && m_GameObject.activeInHierarchy)
                {
                    OnHierarchyDeactivated();
                }
                RunDestroyCallback();
            }
            ReleaseForDestroy();
            if (m_GameObject != null)
            {
                m_GameObject.RemoveComponent(this);
            }
        }

        /// <summary>
        /// Throws the engine's error when a destroyed component is used.
        /// </summary>
        private void CheckAlive()
        {
            if (IsDestroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
        }
        #endregion
    }
}
