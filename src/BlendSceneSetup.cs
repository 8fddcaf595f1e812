/*
 * Adds scene-placed settings that the blend view reads: an optional jug anchor, and a base
 * entry-side flag that the view passes to the jug inverted.
 */
using UnityEngine;

public class BlendSceneSetup : SceneSetup
{
    [SerializeField]
    protected Transform                m_BowlAnchor;

    [SerializeField]
    protected bool                     m_MoveBlenderBaseFromLeftSide = true;


    public Transform BowlAnchor
    {
        get { return m_BowlAnchor; }
    }

    public bool MoveBlenderBaseFromLeftSide
    {
        get { return m_MoveBlenderBaseFromLeftSide; }
    }
}
