// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Random numbers.
    /// </summary>
    public static class Random
    {
        #region Fields
        private static System.Random m_Generator = new System.Random();
        private static readonly object m_Lock = new object();
        #endregion

        #region Methods
        /// <summary>
        /// A float in [min, max] (both ends included).
        /// </summary>
        public static float Range(float min, float max)
        {
            lock (m_Lock)
            {
                double t = m_Generator.Next(0, 16777217) / 16777216.0;
                return (float)(min + (max - min) * t);
            }
        }

        /// <summary>
        /// An int in [min, max) (max excluded); min when max is not above min.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (m_Lock)
            {
                return m_Generator.Next(min, max);
            }
        }

        /// <summary>
        /// A float in [0, 1].
        /// </summary>
        public static float value
        {
            get { return Range(0.0f, 1.0f); }
        }

        /// <summary>
        /// A point inside the circle of radius 1, uniformly spread.
        /// </summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                lock (m_Lock)
                {
                    double angle = m_Generator.NextDouble() * Math.PI * 2.0;
                    double radius = Math.Sqrt(m_Generator.NextDouble());
                    return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
                }
            }
        }
        #endregion
    }
}
