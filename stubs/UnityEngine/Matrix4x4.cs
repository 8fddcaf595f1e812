// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 4 x 4 transformation matrix (column vectors, as the engine uses them).
    /// </summary>
    [Serializable]
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        #region Fields
        /// <summary>Elements of row 0 (m00 to m03), then rows 1 to 3.</summary>
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;
        #endregion

        #region Properties
        /// <summary>
        /// The element at (row, column).
        /// </summary>
        public float this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00;
                    case 1: return m01;
                    case 2: return m02;
                    case 3: return m03;
                    case 4: return m10;
                    case 5: return m11;
                    case 6: return m12;
                    case 7: return m13;
                    case 8: return m20;
                    case 9: return m21;
                    case 10: return m22;
                    case 11: return m23;
                    case 12: return m30;
                    case 13: return m31;
                    case 14: return m32;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// The matrix that scales, then rotates, then translates.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1.0f - 2.0f * (y * y + z * z)) * s.x;
            m.m01 = 2.0f * (x * y - w * z) * s.y;
            m.m02 = 2.0f * (x * z + w * y) * s.z;
            m.m03 = pos.x;
            m.m10 = 2.0f * (x * y + w * z) * s.x;
            m.m11 = (1.0f - 2.0f * (x * x + z * z)) * s.y;
            m.m12 = 2.0f * (y * z - w * x) * s.z;
            m.m13 = pos.y;
            m.m20 = 2.0f * (x * z - w * y) * s.x;
            m.m21 = 2.0f * (y * z + w * x) * s.y;
            m.m22 = (1.0f - 2.0f * (x * x + y * y)) * s.z;
            m.m23 = pos.z;
            m.m33 = 1.0f;
            return m;
        }
        #endregion

        #region Object
        /// <summary>Exact equality of the elements.</summary>
        public bool Equals(Matrix4x4 other)
        {
            for (int i = 0; i < 16; i++)
            {
                if (!this[i / 4, i % 4].Equals(other[i / 4, i % 4]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Exact equality of the elements.</summary>
        public override bool Equals(object other) { return other is Matrix4x4 && Equals((Matrix4x4)other); }
        /// <summary>Hash of the elements.</summary>
        public override int GetHashCode() { return HashCode.Combine(HashCode.Combine(m00, m01, m02, m03, m10, m11, m12, m13), HashCode.Combine(m20, m21, m22, m23, m30, m31, m32, m33)); }
        /// <summary>Exact equality.</summary>
        public static bool operator ==(Matrix4x4 a, Matrix4x4 b) { return a.Equals(b); }
        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !a.Equals(b); }

        /// <summary>
        /// The four rows, tab separated, five decimals.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
                m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
        }
        #endregion
    }
}
