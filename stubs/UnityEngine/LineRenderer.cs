// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws a line through points. Nothing is drawn; the points are kept.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        #region Fields
        private Vector3[] m_Positions = new Vector3[0];
        private bool m_UseWorldSpace = true;
        #endregion

        #region Properties
        /// <summary>
        /// Whether the points are in world space.
        /// </summary>
        public bool useWorldSpace
        {
            get { return m_UseWorldSpace; }
            set { m_UseWorldSpace = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the number of points (older name of positionCount).
        /// </summary>
        public void SetVertexCount(int count)
        {
            Array.Resize(ref m_Positions, Math.Max(0, count));
        }

        /// <summary>
        /// Sets the point at the index.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
        #endregion
    }
}
