// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour with byte components.
    /// </summary>
    [Serializable]
    public struct Color32 : IEquatable<Color32>
    {
        #region Fields
        /// <summary>Red component.</summary>
        public byte r;
        /// <summary>Green component.</summary>
        public byte g;
        /// <summary>Blue component.</summary>
        public byte b;
        /// <summary>Alpha component.</summary>
        public byte a;
        #endregion

        #region Constructors
        /// <summary>
        /// A colour from its four byte components.
        /// </summary>
        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        #endregion

        #region Operators
        /// <summary>
        /// The colour with float components in [0, 1].
        /// </summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255.0f, c.g / 255.0f, c.b / 255.0f, c.a / 255.0f);
        }
        #endregion

        #region Object
        /// <summary>Equality of the components.</summary>
        public bool Equals(Color32 other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
        /// <summary>Equality of the components.</summary>
        public override bool Equals(object other) { return other is Color32 && Equals((Color32)other); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        /// <summary>
        /// "RGBA(r, g, b, a)".
        /// </summary>
        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
        #endregion
    }
}
