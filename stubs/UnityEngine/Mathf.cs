// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float math helpers.
    /// </summary>
    public static class Mathf
    {
        #region Constants
        /// <summary>The number pi.</summary>
        public const float PI = (float)Math.PI;
        /// <summary>Degrees to radians factor.</summary>
        public const float Deg2Rad = PI / 180.0f;
        /// <summary>Radians to degrees factor.</summary>
        public const float Rad2Deg = 180.0f / PI;
        /// <summary>Positive infinity.</summary>
        public const float Infinity = float.PositiveInfinity;
        /// <summary>The smallest positive float.</summary>
        public const float Epsilon = float.Epsilon;
        #endregion

        #region Trigonometry
        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float f) { return (float)Math.Sin(f); }
        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float f) { return (float)Math.Cos(f); }
        /// <summary>Arc tangent in radians.</summary>
        public static float Atan(float f) { return (float)Math.Atan(f); }
        /// <summary>Angle in radians of the point (x, y).</summary>
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        #endregion

        #region Arithmetic
        /// <summary>Square root.</summary>
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        /// <summary>f raised to the power p.</summary>
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        /// <summary>Absolute value.</summary>
        public static float Abs(float f) { return Math.Abs(f); }
        /// <summary>Absolute value.</summary>
        public static int Abs(int value) { return Math.Abs(value); }
        /// <summary>1 for positive or zero, -1 for negative.</summary>
        public static float Sign(float f) { return f >= 0.0f ? 1.0f : -1.0f; }
        /// <summary>Smaller of two values.</summary>
        public static float Min(float a, float b) { return a < b ? a : b; }
        /// <summary>Smaller of two values.</summary>
        public static int Min(int a, int b) { return a < b ? a : b; }
        /// <summary>Larger of two values.</summary>
        public static float Max(float a, float b) { return a > b ? a : b; }
        /// <summary>Larger of two values.</summary>
        public static int Max(int a, int b) { return a > b ? a : b; }

        /// <summary>Smallest of several values (0 when none).</summary>
        public static float Min(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0.0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = values[i] < result ? values[i] : result;
            }
            return result;
        }

        /// <summary>Largest of several values (0 when none).</summary>
        public static float Max(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0.0f;
            }
            float result = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                result = values[i] > result ? values[i] : result;
            }
            return result;
        }
        #endregion

        #region Rounding
        /// <summary>Rounds to the nearest integer (halves to even).</summary>
        public static float Round(float f) { return (float)Math.Round(f); }
        /// <summary>Rounds to the nearest integer (halves to even).</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        /// <summary>Largest integer not above f.</summary>
        public static float Floor(float f) { return (float)Math.Floor(f); }
        /// <summary>Largest integer not above f.</summary>
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        /// <summary>Smallest integer not below f.</summary>
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        /// <summary>Smallest integer not below f.</summary>
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        #endregion

        #region Ranges
        /// <summary>Value limited to [min, max].</summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        /// <summary>Value limited to [min, max].</summary>
        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        /// <summary>Value limited to [0, 1].</summary>
        public static float Clamp01(float value)
        {
            return Clamp(value, 0.0f, 1.0f);
        }

        /// <summary>Linear interpolation, t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>Where value lies between a and b, clamped to [0, 1].</summary>
        public static float InverseLerp(float a, float b, float value)
        {
            if (a == b)
            {
                return 0.0f;
            }
            return Clamp01((value - a) / (b - a));
        }

        /// <summary>Moves current toward target by at most maxDelta.</summary>
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Sign(target - current) * maxDelta;
        }

        /// <summary>Wraps t into [0, length).</summary>
        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0.0f, length);
        }

        /// <summary>Bounces t between 0 and length.</summary>
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2.0f);
            return length - Math.Abs(t - length);
        }

        /// <summary>True when two floats are equal within a small tolerance.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8.0f);
        }
        #endregion
    }
}
