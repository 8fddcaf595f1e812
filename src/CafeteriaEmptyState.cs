/*
 * Waits two seconds after the state begins, then starts the end phase; on ending it loads the
 * recipe for the food selected in the cafeteria context.
 */
using UnityEngine;

public class CafeteriaEmptyState : CafeteriaState
{
    #region Constants
    private const float DELAY_TIME = 2f;
    #endregion

    private Timer m_Timer = new Timer(DELAY_TIME);

    public override void Init()
    {
        base.Init();

        SetupTimer();
    }

    public override void OnBegin()
    {
        base.OnBegin();
        m_Timer.Start();
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // Uses SelectedFood as set by an earlier state.
        RecipeManager.Instance.LoadRecipe( ((CafeteriaContext)m_CurrentContext).SelectedFood, null );
    }

    public override void UpdateState()
    {
        base.UpdateState();
        if( m_Timer != null )
            m_Timer.Update();
    }

    // This delays the end time phase, so the recipe can load.
    void SetupTimer()
    {
        // Registered once in Init; the finished timer calls StartEndPhase.
        m_Timer.m_OnDone += StartEndPhase;
    }
}
