/*
 * Plays footsteps and the walk-in animation and ends when the walk-in finishes, handing the zoom
 * state Selection as its target.
 */
using UnityEngine;

public class CafeteriaEnterFromClassroomState : CafeteriaState
{
    #region Constants
    private const string SELECTION = "Selection";
    #endregion

    public override void OnBegin()
    {
        base.OnBegin();
        PlaySteps();
        m_CafeteriaContext.NorleRiaAnimation.Play( "WalkIn", StartEndPhase );
    }

    public override string GetNextStateId()
    {
        return eCafeteriaStateId.ZOOM_STATE;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // Set on ending so the zoom state that follows reads it.
        m_CafeteriaContext.Zoom = SELECTION;
    }

    private void PlaySteps()
    {
        AudioManager.Instance.PlaySFX( "Cafeteria/HKLUNCHBOX_INTRO_SFX_Footsteps", false );
    }
}
