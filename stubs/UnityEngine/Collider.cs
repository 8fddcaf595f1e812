// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Base of 3D colliders. No physics here; a collider keeps its enabled flag and reports bounds.
    /// </summary>
    public class Collider : Component
    {
        #region Fields
        private bool m_Enabled = true;
        #endregion

        #region Properties
        /// <summary>
        /// Whether the collider takes part in collisions.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// World box of the collider (an empty box at the object's position for a shape without size).
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
        #endregion
    }
}
