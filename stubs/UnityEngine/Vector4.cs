// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 4D vector.
    /// </summary>
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        #region Fields
        /// <summary>X component.</summary>
        public float x;
        /// <summary>Y component.</summary>
        public float y;
        /// <summary>Z component.</summary>
        public float z;
        /// <summary>W component.</summary>
        public float w;
        #endregion

        #region Constructors
        /// <summary>
        /// A vector from its four components.
        /// </summary>
        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
        #endregion

        #region Constants
        /// <summary>(0, 0, 0, 0).</summary>
        public static Vector4 zero { get { return new Vector4(0.0f, 0.0f, 0.0f, 0.0f); } }
        #endregion

        #region Operators
        /// <summary>Exact equality of the components.</summary>
        public static bool operator ==(Vector4 a, Vector4 b) { return a.Equals(b); }
        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Vector4 a, Vector4 b) { return !a.Equals(b); }
        /// <summary>Keeps x, y, z.</summary>
        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
        /// <summary>Adds w = 0.</summary>
        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0.0f); }
        /// <summary>Adds z = 0 and w = 0.</summary>
        public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0.0f, 0.0f); }
        #endregion

        #region Object
        /// <summary>Exact equality of the components.</summary>
        public bool Equals(Vector4 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        /// <summary>Exact equality of the components.</summary>
        public override bool Equals(object other) { return other is Vector4 && Equals((Vector4)other); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

        /// <summary>
        /// "(x, y, z, w)" with one decimal.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
        #endregion
    }
}
