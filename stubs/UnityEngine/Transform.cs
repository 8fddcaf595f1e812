// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of a GameObject, and its place in the hierarchy. World values
    /// are computed from the local values of the object and its parents.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        #region Fields
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;
        [NonCopied] private Transform m_Parent;
        [NonCopied] private readonly List<Transform> m_Children = new List<Transform>();
        #endregion

        #region Constructors
        /// <summary>
        /// Transforms are made by GameObject only.
        /// </summary>
        internal Transform()
        {
        }
        #endregion

        #region Hierarchy
        /// <summary>
        /// The parent Transform, or null for a root. Setting it keeps the world placement.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// The topmost Transform of the hierarchy.
        /// </summary>
        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.m_Parent != null)
                {
                    current = current.m_Parent;
                }
                return current;
            }
        }

        /// <summary>
        /// Number of direct children.
        /// </summary>
        public int childCount
        {
            get { return m_Children.Count; }
        }

        /// <summary>
        /// The direct children, in sibling order (the live list, for the engine's use).
        /// </summary>
        internal List<Transform> ChildList
        {
            get { return m_Children; }
        }

        /// <summary>
        /// The child at the given sibling index.
        /// </summary>
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        /// <summary>
        /// Enumerates the direct children.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }

        /// <summary>
        /// Finds a descendant by name or by path "child/grandchild" (direct children at each step).
        /// </summary>
        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// True when this Transform is the given one or lies below it.
        /// </summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; current != null; current = current.m_Parent)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Index among the parent's children (0 for a root).
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        /// <summary>
        /// Moves this Transform to the given index among its parent's children.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>
        /// Sets the parent, keeping the world placement.
        /// </summary>
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Sets the parent; with worldPositionStays the world position, rotation and scale are kept,
        /// otherwise the local values are kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
                return;
            }
            GameObject owner = Owner;
            bool wasActive = owner.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                SetSceneRecursive(parent.Owner.SceneHandle);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
            }
            bool isActive = owner.activeInHierarchy;
            if (wasActive != isActive)
            {
                owner.PropagateActivation(isActive);
            }
        }

        /// <summary>
        /// Unlinks this Transform from its parent without events (for destruction).
        /// </summary>
        internal void DetachFromParent()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        /// <summary>
        /// Links a copied child under this Transform, keeping its local values (for Instantiate).
        /// </summary>
        internal void AddChildRaw(Transform child)
        {
            child.m_Parent = this;
            m_Children.Add(child);
        }

        /// <summary>
        /// Takes the placement and hierarchy of the Transform it replaces (for RectTransform).
        /// </summary>
        internal void TakeOverFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            if (m_Parent != null)
            {
                int index = m_Parent.m_Children.IndexOf(old);
                m_Parent.m_Children[index] = this;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = this;
                m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
        }

        private void SetSceneRecursive(int sceneHandle)
        {
            Owner.SceneHandle = sceneHandle;
            foreach (Transform child in m_Children)
            {
                child.SetSceneRecursive(sceneHandle);
            }
        }
        #endregion

        #region Local values
        /// <summary>
        /// Position relative to the parent.
        /// </summary>
        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        /// <summary>
        /// Rotation relative to the parent.
        /// </summary>
        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        /// <summary>
        /// Scale relative to the parent.
        /// </summary>
        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Rotation relative to the parent as Euler angles in degrees.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }
        #endregion

        #region World values
        /// <summary>
        /// Position in world space.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Rotation in world space.
        /// </summary>
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// Rotation in world space as Euler angles in degrees.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Scale in world space (the product of the local scales; exact without skewing rotations).
        /// </summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        /// <summary>
        /// The object's x axis in world space.
        /// </summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// The object's y axis in world space; setting it turns the object the shortest way so that
        /// its y axis points along the value.
        /// </summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        /// <summary>
        /// The object's z axis in world space.
        /// </summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }
        #endregion

        #region Conversions
        /// <summary>
        /// A point from this Transform's local space to world space.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        /// <summary>
        /// A point from this Transform's local space to world space.
        /// </summary>
        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        /// <summary>
        /// A point from world space to this Transform's local space.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(SafeDivide(unrotated.x, m_LocalScale.x), SafeDivide(unrotated.y, m_LocalScale.y), SafeDivide(unrotated.z, m_LocalScale.z));
        }

        /// <summary>
        /// A point from world space to this Transform's local space.
        /// </summary>
        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        /// <summary>
        /// A direction from local space to world space (rotation only).
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>
        /// A direction from world space to local space (rotation only).
        /// </summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        private static float SafeDivide(float value, float divisor)
        {
            return divisor == 0.0f ? 0.0f : value / divisor;
        }
        #endregion

        #region Moves
        /// <summary>
        /// Moves by a translation in local space.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        /// <summary>
        /// Moves by a translation in local or world space.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        /// <summary>
        /// Rotates by Euler angles about the local axes.
        /// </summary>
        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles, Space.Self);
        }

        /// <summary>
        /// Rotates by Euler angles about the local or the world axes.
        /// </summary>
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion delta = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                m_LocalRotation = m_LocalRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        /// <summary>
        /// Rotates by Euler angles about the local axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        /// <summary>
        /// Rotates by Euler angles about the local or the world axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }
        #endregion
    }
}
