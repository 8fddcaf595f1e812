// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 3D vector or point.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        #region Fields
        /// <summary>X component.</summary>
        public float x;
        /// <summary>Y component.</summary>
        public float y;
        /// <summary>Z component.</summary>
        public float z;
        #endregion

        #region Constructors
        /// <summary>
        /// A vector from its three components.
        /// </summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// A vector with z set to 0.
        /// </summary>
        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            this.z = 0.0f;
        }
        #endregion

        #region Constants
        /// <summary>(0, 0, 0).</summary>
        public static Vector3 zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
        /// <summary>(1, 1, 1).</summary>
        public static Vector3 one { get { return new Vector3(1.0f, 1.0f, 1.0f); } }
        /// <summary>(0, 0, 1).</summary>
        public static Vector3 forward { get { return new Vector3(0.0f, 0.0f, 1.0f); } }
        /// <summary>(0, 1, 0).</summary>
        public static Vector3 up { get { return new Vector3(0.0f, 1.0f, 0.0f); } }
        /// <summary>(1, 0, 0).</summary>
        public static Vector3 right { get { return new Vector3(1.0f, 0.0f, 0.0f); } }
        #endregion

        #region Properties
        /// <summary>
        /// Length of the vector.
        /// </summary>
        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// Squared length of the vector.
        /// </summary>
        public float sqrMagnitude
        {
            get { return x * x + y * y + z * z; }
        }

        /// <summary>
        /// The vector scaled to length 1, or zero when it is too small.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                Vector3 copy = this;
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
                z /= length;
            }
            else
            {
                x = 0.0f;
                y = 0.0f;
                z = 0.0f;
            }
        }

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>
        /// Linear interpolation, t clamped to [0, 1].
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Cross product.
        /// </summary>
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// Component-wise product.
        /// </summary>
        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>
        /// Component-wise minimum.
        /// </summary>
        public static Vector3 Min(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        }

        /// <summary>
        /// Component-wise maximum.
        /// </summary>
        public static Vector3 Max(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        }
        #endregion

        #region Operators
        /// <summary>Sum.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        /// <summary>Difference.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        /// <summary>Negation.</summary>
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        /// <summary>Scaling.</summary>
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>Scaling.</summary>
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>Division by a number.</summary>
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// Approximate equality (difference shorter than 1e-5).
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        /// <summary>
        /// Negation of ==.
        /// </summary>
        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Drops z.
        /// </summary>
        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// Adds z = 0.
        /// </summary>
        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0.0f);
        }
        #endregion

        #region Object
        /// <summary>Exact equality of the components.</summary>
        public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
        /// <summary>Exact equality of the components.</summary>
        public override bool Equals(object other) { return other is Vector3 && Equals((Vector3)other); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        /// <summary>
        /// "(x, y, z)" with one decimal.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }

        /// <summary>
        /// "(x, y, z)" with the given number format.
        /// </summary>
        public string ToString(string format)
        {
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
        #endregion
    }
}
