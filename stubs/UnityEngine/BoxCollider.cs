// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A box collider: center and size in local space; bounds is its world box.
    /// </summary>
    public class BoxCollider : Collider
    {
        #region Fields
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;
        #endregion

        #region Properties
        /// <summary>
        /// Center of the box in local space.
        /// </summary>
        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>
        /// Size of the box in local space.
        /// </summary>
        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// World box holding the transformed box.
        /// </summary>
        public override Bounds bounds
        {
            get { return Bounds.FromLocal(transform, m_Center, m_Size); }
        }
        #endregion
    }
}
