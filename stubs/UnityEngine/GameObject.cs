// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a Transform, a list of components, an active flag, a tag and a layer.
    /// </summary>
    public sealed class GameObject : Object
    {
        #region Fields
        [NonCopied] private readonly List<Component> m_Components = new List<Component>();
        [NonCopied] private Transform m_Transform;
        [NonCopied] private bool m_ActiveSelf = true;
        [NonCopied] private int m_SceneHandle;
        [NonCopied] private bool m_DontDestroyOnLoad;
        private int m_Layer;
        private string m_Tag = "Untagged";
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an active GameObject named "New Game Object" in the active scene.
        /// </summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Creates an active GameObject with the given name in the active scene.
        /// </summary>
        public GameObject(string name)
        {
            base.SetName(name);
            m_SceneHandle = SceneManagement.SceneManager.ActiveSceneHandle;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            m_Components.Add(m_Transform);
            EngineLoop.RegisterGameObject(this);
        }

        /// <summary>
        /// Creates an active GameObject with the given name and adds the given components.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The Transform of this GameObject.
        /// </summary>
        public Transform transform
        {
            get { return m_Transform; }
        }

        /// <summary>
        /// The GameObject itself (as components expose it).
        /// </summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// The local active flag set by SetActive.
        /// </summary>
        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>
        /// True when this GameObject and all its parents are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                if (IsDestroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// The layer index (0 to 31).
        /// </summary>
        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        /// <summary>
        /// The tag of the GameObject ("Untagged" by default).
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// The scene that holds this GameObject.
        /// </summary>
        public SceneManagement.Scene scene
        {
            get { return new SceneManagement.Scene(m_DontDestroyOnLoad ? SceneManagement.SceneManager.DontDestroyOnLoadHandle : m_SceneHandle); }
        }

        /// <summary>
        /// Handle of the scene that holds this GameObject.
        /// </summary>
        internal int SceneHandle
        {
            get { return m_SceneHandle; }
            set { m_SceneHandle = value; }
        }

        /// <summary>
        /// True when DontDestroyOnLoad was called on this root.
        /// </summary>
        internal bool IsDontDestroyOnLoad
        {
            get { return m_DontDestroyOnLoad; }
        }

        /// <summary>
        /// The live component list, Transform first.
        /// </summary>
        internal List<Component> Components
        {
            get { return m_Components; }
        }
        #endregion

        #region Static lookups
        /// <summary>
        /// Finds an active GameObject by name, or by path "root/child/grandchild".
        /// </summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/", StringComparison.Ordinal);
            string path = rootOnly ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            if (slash < 0)
            {
                foreach (GameObject go in EngineLoop.GameObjectList)
                {
                    if (go.name == path && go.activeInHierarchy && (!rootOnly || go.transform.parent == null))
                    {
                        return go;
                    }
                }
                return null;
            }
            string first = path.Substring(0, slash);
            string rest = path.Substring(slash + 1);
            foreach (GameObject go in EngineLoop.GameObjectList)
            {
                if (go.name == first && go.activeInHierarchy && (!rootOnly || go.transform.parent == null))
                {
                    Transform found = go.transform.Find(rest);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Components
        /// <summary>
        /// Adds a component of type T and runs its Awake and OnEnable when the GameObject is active.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component of the given type and runs its Awake and OnEnable when the GameObject is active.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + (componentType == null ? "null" : componentType.FullName));
                return null;
            }
            if (IsDestroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransformWithRect();
            }
            foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = ((RequireComponent)attribute).m_Type0;
                if (required != null && GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            Component component = CreateComponentUnattached(componentType);
            AttachComponent(component);
            if (activeInHierarchy)
            {
                component.OnHierarchyActivated();
            }
            return component;
        }

        /// <summary>
        /// Builds a component of the given type without attaching it.
        /// </summary>
        internal static Component CreateComponentUnattached(Type componentType)
        {
            return (Component)Activator.CreateInstance(componentType, true);
        }

        /// <summary>
        /// Attaches a built component to this GameObject and registers it with the frame loop.
        /// </summary>
        internal void AttachComponent(Component component)
        {
            component.Attach(this);
            m_Components.Add(component);
            EngineLoop.RegisterComponent(component);
        }

        /// <summary>
        /// Swaps the plain Transform for a RectTransform, keeping placement and hierarchy.
        /// </summary>
        internal RectTransform ReplaceTransformWithRect()
        {
            RectTransform existing = m_Transform as RectTransform;
            if (existing != null)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.Attach(this);
            rect.TakeOverFrom(m_Transform);
            int index = m_Components.IndexOf(m_Transform);
            m_Components[index] = rect;
            m_Transform.MarkDestroyed();
            m_Transform = rect;
            return rect;
        }

        /// <summary>
        /// Removes a component from the list (after its destruction).
        /// </summary>
        internal void RemoveComponent(Component component)
        {
            m_Components.Remove(component);
        }

        /// <summary>
        /// The first component of type T (class or interface), or null.
        /// </summary>
        public T GetComponent<T>()
        {
            Component found = GetComponent(typeof(T));
            return found == null ? default(T) : (T)(object)found;
        }

        /// <summary>
        /// The first component of the given type (class or interface), or null.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.IsDestroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// All components of type T on this GameObject.
        /// </summary>
        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result);
            return result.ToArray();
        }

        /// <summary>
        /// The first component of type T on this GameObject or its active children (depth first).
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>
        /// The first component of type T on this GameObject or its children (depth first).
        /// </summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component found = GetComponentInChildren(typeof(T), includeInactive);
            return found == null ? default(T) : (T)(object)found;
        }

        /// <summary>
        /// The first component of the given type on this GameObject or its children (depth first).
        /// </summary>
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component own = GetComponent(type);
                if (own != null)
                {
                    return own;
                }
            }
            foreach (Transform child in m_Transform.ChildList)
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// All components of type T on this GameObject and its active children.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>
        /// All components of type T on this GameObject and its children.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        /// <summary>
        /// The first component of type T on this GameObject or its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            Component found = GetComponentInParent(typeof(T));
            return found == null ? default(T) : (T)(object)found;
        }

        /// <summary>
        /// The first component of the given type on this GameObject or its parents.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            Transform current = m_Transform;
            while (current != null)
            {
                if (current.gameObject.activeInHierarchy)
                {
                    Component found = current.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
                current = current.parent;
            }
            return null;
        }

        private void CollectComponents<T>(Type type, List<T> result)
        {
            foreach (Component component in m_Components)
            {
                if (!component.IsDestroyed && type.IsInstanceOfType(component))
                {
                    result.Add((T)(object)component);
                }
            }
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> result)
        {
            if (includeInactive || activeInHierarchy)
            {
                CollectComponents(type, result);
            }
            foreach (Transform child in m_Transform.ChildList)
            {
                child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }
        #endregion

        #region Messages
        /// <summary>
        /// Calls the method of the name on every script of the object that has it: with the value when the
        /// method takes one argument, else with none.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.IsDestroyed)
                {
                    continue;
                }
                System.Reflection.MethodInfo method = MessageCache.Find(behaviour.GetType(), methodName, 1);
                if (method != null)
                {
                    MessageCache.Call(behaviour, method, new object[] { value });
                }
                else
                {
                    MessageCache.Send(behaviour, methodName);
                }
            }
        }
        #endregion

        #region Activation
        /// <summary>
        /// Activates or deactivates the GameObject, running OnEnable/OnDisable (and a first Awake)
        /// on the components whose active state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (IsDestroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                PropagateActivation(after);
            }
        }

        /// <summary>
        /// Tells a subtree whose effective activity changed: Awake/OnEnable or OnDisable, parent first.
        /// Children whose own flag is off stay inactive and are skipped.
        /// </summary>
        internal void PropagateActivation(bool active)
        {
            PropagateActivation(active, true);
        }

        private void PropagateActivation(bool active, bool isRoot)
        {
            if ((!isRoot && !m_ActiveSelf) || IsDestroyed)
            {
                return;
            }
            Component[] components = m_Components.ToArray();
            foreach (Component component in components)
            {
                if (component.IsDestroyed)
                {
                    continue;
                }
                if (active)
                {
                    if (!activeInHierarchy)
                    {
                        return;
                    }
                    component.OnHierarchyActivated();
                }
                else
                {
                    component.OnHierarchyDeactivated();
                }
            }
            foreach (Transform child in m_Transform.ChildList.ToArray())
            {
                child.gameObject.PropagateActivation(active, false);
            }
        }

        /// <summary>
        /// Sets the local active flag without any message (for Instantiate, before the copy wakes).
        /// </summary>
        internal void SetActiveSelfRaw(bool value)
        {
            m_ActiveSelf = value;
        }

        /// <summary>
        /// Marks this root to survive single-mode scene loads.
        /// </summary>
        internal void MarkDontDestroyOnLoad()
        {
            m_DontDestroyOnLoad = true;
        }
        #endregion

        #region Destruction
        /// <summary>
        /// Destroys this GameObject with its children and components: OnDisable on the enabled ones,
        /// then OnDestroy on those that were awoken.
        /// </summary>
        internal override void DestroyNow(bool callbacks)
        {
            if (IsDestroyed)
            {
                return;
            }
            if (callbacks && activeInHierarchy)
            {
                PropagateActivation(false);
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(subtree);
            if (callbacks)
            {
                foreach (GameObject go in subtree)
                {
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        component.RunDestroyCallback();
                    }
                }
            }
            if (m_Transform.parent != null)
            {
                m_Transform.DetachFromParent();
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.m_Components)
                {
                    component.ReleaseForDestroy();
                }
                go.MarkDestroyed();
                EngineLoop.UnregisterGameObject(go);
            }
        }

        private void CollectSubtree(List<GameObject> result)
        {
            result.Add(this);
            foreach (Transform child in m_Transform.ChildList)
            {
                child.gameObject.CollectSubtree(result);
            }
        }
        #endregion
    }
}
