// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector or point.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        #region Fields
        /// <summary>X component.</summary>
        public float x;
        /// <summary>Y component.</summary>
        public float y;
        #endregion

        #region Constructors
        /// <summary>
        /// A vector from its two components.
        /// </summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        #endregion

        #region Constants
        /// <summary>(0, 0).</summary>
        public static Vector2 zero { get { return new Vector2(0.0f, 0.0f); } }
        /// <summary>(1, 1).</summary>
        public static Vector2 one { get { return new Vector2(1.0f, 1.0f); } }
        #endregion

        #region Properties
        /// <summary>
        /// Length of the vector.
        /// </summary>
        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        /// <summary>
        /// Squared length of the vector.
        /// </summary>
        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        /// <summary>
        /// The vector scaled to length 1, or zero when it is too small.
        /// </summary>
        public Vector2 normalized
        {
            get
            {
                Vector2 copy = this;
                copy.Normalize();
                return copy;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Scales this vector to length 1 (to zero when it is too small).
        /// </summary>
        public void Normalize()
        {
            float length = magnitude;
            if (length > 1e-5f)
            {
                x /= length;
                y /= length;
            }
            else
            {
                x = 0.0f;
                y = 0.0f;
            }
        }

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>
        /// Linear interpolation, t clamped to [0, 1].
        /// </summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        /// <summary>
        /// Component-wise minimum.
        /// </summary>
        public static Vector2 Min(Vector2 a, Vector2 b)
        {
            return new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
        }

        /// <summary>
        /// Component-wise maximum.
        /// </summary>
        public static Vector2 Max(Vector2 a, Vector2 b)
        {
            return new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        }
        #endregion

        #region Operators
        /// <summary>Sum.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        /// <summary>Difference.</summary>
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        /// <summary>Negation.</summary>
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        /// <summary>Scaling.</summary>
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        /// <summary>Scaling.</summary>
        public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
        /// <summary>Division by a number.</summary>
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

        /// <summary>
        /// Approximate equality (difference shorter than 1e-5).
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        /// <summary>
        /// Negation of ==.
        /// </summary>
        public static bool operator !=(Vector2 a, Vector2 b)
        {
            return !(a == b);
        }
        #endregion

        #region Object
        /// <summary>Exact equality of the components.</summary>
        public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        /// <summary>Exact equality of the components.</summary>
        public override bool Equals(object other) { return other is Vector2 && Equals((Vector2)other); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(x, y); }

        /// <summary>
        /// "(x, y)" with one decimal.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
        #endregion
    }
}
