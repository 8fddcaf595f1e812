// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A 2D polygon collider: its points in local space.
    /// </summary>
    public sealed class PolygonCollider2D : Collider2D
    {
        #region Fields
        private Vector2[] m_Points = new Vector2[0];
        #endregion

        #region Properties
        /// <summary>
        /// The polygon's points in local space.
        /// </summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// True when the local point lies inside the polygon (even-odd rule).
        /// </summary>
        internal override bool ContainsLocalPoint(Vector2 point)
        {
            bool inside = false;
            for (int i = 0, j = m_Points.Length - 1; i < m_Points.Length; j = i++)
            {
                Vector2 a = m_Points[i];
                Vector2 b = m_Points[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
        #endregion
    }
}
