// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A 2D edge collider: its points in local space.
    /// </summary>
    public sealed class EdgeCollider2D : Collider2D
    {
        #region Fields
        private Vector2[] m_Points = new Vector2[0];
        #endregion

        #region Properties
        /// <summary>
        /// The edge's points in local space.
        /// </summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// <summary>
        /// Number of points.
        /// </summary>
        public int pointCount
        {
            get { return m_Points.Length; }
        }
        #endregion
    }
}
