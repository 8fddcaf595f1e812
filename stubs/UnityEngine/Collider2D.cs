// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Base of 2D colliders. No physics here; a collider keeps its enabled flag and reports bounds.
    /// </summary>
    public class Collider2D : Behaviour
    {
        #region Properties
        /// <summary>
        /// World box of the collider (an empty box at the object's position for a shape without size).
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// True when the collider is enabled on an active GameObject and its shape holds the world
        /// point (x and y).
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocalPoint(new Vector2(local.x, local.y));
        }

        /// <summary>
        /// True when the shape holds a point given in local space; a shape without area holds none.
        /// </summary>
        internal virtual bool ContainsLocalPoint(Vector2 point)
        {
            return false;
        }
        #endregion
    }
}
