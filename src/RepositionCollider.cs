/*
 * Keeps a box collider's centre on a fixed world point or on an anchor transform's position,
 * horizontally, vertically or both. Each frame, unless the centre is already in place, it also
 * divides the collider's starting size by the lossy scale so the collider keeps its world size
 * when the object is scaled. The depth is set to 1.
 */
using UnityEngine;

public class RepositionCollider : MonoBehaviour
{
    private static readonly Vector3 WORLD_CENTER = Vector3.zero;

    [SerializeField]
    private bool m_RepositionToTransform;

    [SerializeField]
    private Transform m_TransformAnchor;

    private BoxCollider m_Collider;

    [SerializeField]
    private bool m_Horizontally = true;

    [SerializeField]
    private bool m_Vertically = true;

    [SerializeField]
    private Vector3 m_RepositionToWorldPoint = WORLD_CENTER;

    private Vector3 m_InitialSize = Vector3.one;

    /// <summary>
    /// Stores the collider's starting size; without a BoxCollider the component does nothing.
    /// </summary>
    private void Awake()
    {
        m_Collider = gameObject.GetComponent<BoxCollider>();
        if (m_Collider != null)
        {
            m_InitialSize = m_Collider.size;
        }
    }

    private void Update()
    {
        if (m_Collider == null || !gameObject.activeInHierarchy || IsCentered())
        {
            return;
        }

        Vector3 lossyScale = transform.lossyScale;
        m_Collider.size = new Vector3(m_InitialSize.x / lossyScale.x, m_InitialSize.y / lossyScale.y, 1f);
        Vector3 center = transform.TransformPoint(m_Collider.center);
        Vector3 repositionTo = m_RepositionToWorldPoint;
        if (m_RepositionToTransform && m_TransformAnchor != null)
        {
            repositionTo = m_TransformAnchor.position;
        }

        // The world centre is moved onto the target and stored back in local space; e.g. an unscaled,
        // unrotated object at x 3 with a target at x 0 gives centre x -3.
        if (m_Horizontally)
        {
            center.x = repositionTo.x;
        }

        if (m_Vertically)
        {
            center.y = repositionTo.y;
        }

        m_Collider.center = transform.InverseTransformPoint(center);
    }

    /// <summary>
    /// Compares exact values on the enabled axes only; a missing collider counts as centred, which
    /// makes Update return early.
    /// </summary>
    private bool IsCentered()
    {
        if (m_Collider == null)
        {
            return true;
        }

        bool result = true;
        Vector3 center = transform.TransformPoint(m_Collider.center);
        Vector3 repositionTo = m_RepositionToWorldPoint;
        if (m_RepositionToTransform && m_TransformAnchor != null)
        {
            repositionTo = m_TransformAnchor.position;
        }

        if (m_Horizontally && center.x != repositionTo.x)
        {
            result = false;
        }

        if (m_Vertically && center.y != repositionTo.y)
        {
            result = false;
        }

        return result;
    }
}
