// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An RGBA colour with float components, normally in [0, 1].
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        #region Fields
        /// <summary>Red component.</summary>
        public float r;
        /// <summary>Green component.</summary>
        public float g;
        /// <summary>Blue component.</summary>
        public float b;
        /// <summary>Alpha component.</summary>
        public float a;
        #endregion

        #region Constructors
        /// <summary>
        /// A colour from its four components.
        /// </summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// An opaque colour.
        /// </summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1.0f;
        }
        #endregion

        #region Named colours
        /// <summary>Opaque black.</summary>
        public static Color black { get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); } }
        /// <summary>Opaque white.</summary>
        public static Color white { get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); } }
        /// <summary>Opaque mid gray.</summary>
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1.0f); } }
        /// <summary>Opaque yellow.</summary>
        public static Color yellow { get { return new Color(1.0f, 0.92156863f, 0.015686275f, 1.0f); } }
        /// <summary>Fully transparent black.</summary>
        public static Color clear { get { return new Color(0.0f, 0.0f, 0.0f, 0.0f); } }
        #endregion

        #region Methods
        /// <summary>
        /// Linear interpolation, t clamped to [0, 1].
        /// </summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        #endregion

        #region Operators
        /// <summary>Component-wise sum.</summary>
        public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        /// <summary>Component-wise difference.</summary>
        public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        /// <summary>Component-wise product.</summary>
        public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
        /// <summary>Scaling.</summary>
        public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
        /// <summary>Scaling.</summary>
        public static Color operator *(float b, Color a) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
        /// <summary>Division by a number.</summary>
        public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }

        /// <summary>
        /// Approximate equality (as vectors, difference shorter than 1e-5).
        /// </summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        /// <summary>
        /// Negation of ==.
        /// </summary>
        public static bool operator !=(Color lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// The colour with bytes components (0 to 255, rounded).
        /// </summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        /// <summary>
        /// The colour as a Vector4 (r, g, b, a).
        /// </summary>
        public static implicit operator Vector4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Mathf.Clamp01(value) * 255.0f);
        }
        #endregion

        #region Object
        /// <summary>Exact equality of the components.</summary>
        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        /// <summary>Exact equality of the components.</summary>
        public override bool Equals(object other) { return other is Color && Equals((Color)other); }
        /// <summary>Hash of the components.</summary>
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }

        /// <summary>
        /// "RGBA(r, g, b, a)" with three decimals.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
        #endregion
    }
}
