/*
 * Each frame, unless the game is paused, copies a target's world rotation (optionally inverted)
 * and/or world position onto this object, only while alignment is active and a target is set.
 */
using UnityEngine;

public class AlignWithTarget : MonoBehaviour
{
    public bool m_ActiveAlign = false;
    public Transform m_TargetToAlignTo;
    public bool m_AlignRotation = false;
    public bool m_AlignPosition = false;
    public bool m_InvertRotation = false;
    // Update is called once per frame
    void Update ()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        // A missing or destroyed target leaves this transform where it is.
        if(null != m_TargetToAlignTo && m_ActiveAlign)
        {
            if (m_AlignRotation)
            {
                if(m_InvertRotation)
                {
                    // A target turned 30° about Y yields -30° about Y.
                    transform.rotation = Quaternion.Inverse(m_TargetToAlignTo.rotation);
                }
                else
                {
                    transform.rotation = m_TargetToAlignTo.rotation;
                }
            }

            if (m_AlignPosition)
            {
                transform.position = m_TargetToAlignTo.position;
            }
        }
    }
}
