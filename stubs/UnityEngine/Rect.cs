// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 2D rectangle given by position (lowest corner) and size.
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        #region Fields
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;
        #endregion

        #region Constructors
        /// <summary>
        /// A rectangle from its lowest corner and size.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }
        #endregion

        #region Properties
        /// <summary>Left edge.</summary>
        public float x { get { return m_XMin; } set { m_XMin = value; } }
        /// <summary>Bottom edge.</summary>
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        /// <summary>Width.</summary>
        public float width { get { return m_Width; } set { m_Width = value; } }
        /// <summary>Height.</summary>
        public float height { get { return m_Height; } set { m_Height = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// True when the point lies inside (right and top edges excluded).
        /// </summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= m_XMin && point.x < m_XMin + m_Width && point.y >= m_YMin && point.y < m_YMin + m_Height;
        }
        #endregion

        #region Object
        /// <summary>Exact equality.</summary>
        public bool Equals(Rect other) { return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height); }
        /// <summary>Exact equality.</summary>
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        /// <summary>Hash of the fields.</summary>
        public override int GetHashCode() { return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height); }
        /// <summary>Exact equality.</summary>
        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        /// <summary>
        /// "(x:…, y:…, width:…, height:…)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_XMin, m_YMin, m_Width, m_Height);
        }
        #endregion
    }
}
