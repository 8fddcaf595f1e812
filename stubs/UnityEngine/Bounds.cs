// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box given by its center and size.
    /// </summary>
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        #region Fields
        private Vector3 m_Center;
        private Vector3 m_Extents;
        #endregion

        #region Constructors
        /// <summary>
        /// A box with the given center and size.
        /// </summary>
        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }
        #endregion

        #region Properties
        /// <summary>The center.</summary>
        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>The full size.</summary>
        public Vector3 size
        {
            get { return m_Extents * 2.0f; }
            set { m_Extents = value * 0.5f; }
        }

        /// <summary>Half the size.</summary>
        public Vector3 extents
        {
            get { return m_Extents; }
            set { m_Extents = value; }
        }

        /// <summary>The lowest corner.</summary>
        public Vector3 min
        {
            get { return m_Center - m_Extents; }
            set { SetMinMax(value, max); }
        }

        /// <summary>The highest corner.</summary>
        public Vector3 max
        {
            get { return m_Center + m_Extents; }
            set { SetMinMax(min, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the box from its lowest and highest corners.
        /// </summary>
        private void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        /// <summary>
        /// True when the point lies inside the box or on its faces.
        /// </summary>
        public bool Contains(Vector3 point)
        {
            Vector3 low = min;
            Vector3 high = max;
            return point.x >= low.x && point.x <= high.x && point.y >= low.y && point.y <= high.y && point.z >= low.z && point.z <= high.z;
        }

        /// <summary>
        /// Grows the box to hold the point.
        /// </summary>
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        /// <summary>
        /// Grows the box to hold another box.
        /// </summary>
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }
        #endregion

        #region Operators
        /// <summary>Same center and extents.</summary>
        public static bool operator ==(Bounds a, Bounds b) { return a.m_Center == b.m_Center && a.m_Extents == b.m_Extents; }
        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }
        #endregion

        #region Object
        /// <summary>Exact equality.</summary>
        public bool Equals(Bounds other) { return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents); }
        /// <summary>Exact equality.</summary>
        public override bool Equals(object other) { return other is Bounds && Equals((Bounds)other); }
        /// <summary>Hash of center and extents.</summary>
        public override int GetHashCode() { return HashCode.Combine(m_Center, m_Extents); }

        /// <summary>
        /// "Center: (x, y, z), Extents: (x, y, z)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
        }
        #endregion

        #region Engine helpers
        /// <summary>
        /// The world-space box holding a local box placed by a Transform (all eight corners).
        /// </summary>
        internal static Bounds FromLocal(Transform transform, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 half = localSize * 0.5f;
            Bounds result = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                result.Encapsulate(transform.TransformPoint(corner));
            }
            return result;
        }
        #endregion
    }
}
