// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A 2D box collider: offset and size in local space; bounds is its world box.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        #region Fields
        private Vector2 m_Offset = Vector2.zero;
        private Vector2 m_Size = Vector2.one;
        #endregion

        #region Properties
        /// <summary>
        /// Center of the box in local space.
        /// </summary>
        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        /// <summary>
        /// Size of the box in local space.
        /// </summary>
        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// World box holding the transformed box.
        /// </summary>
        public override Bounds bounds
        {
            get { return Bounds.FromLocal(transform, m_Offset, new Vector3(m_Size.x, m_Size.y, 0.0f)); }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// True when the local point lies in the box (edges included).
        /// </summary>
        internal override bool ContainsLocalPoint(Vector2 point)
        {
            Vector2 delta = point - m_Offset;
            return System.Math.Abs(delta.x) <= m_Size.x * 0.5f && System.Math.Abs(delta.y) <= m_Size.y * 0.5f;
        }
        #endregion
    }
}
