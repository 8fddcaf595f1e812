/*
 * Changes how the last bowl transfer of a step ends. When the step's final transfer is over, the
 * source bowl's transfer particles stop and a half-second timer finishes the step, instead of
 * using the base handling. Any other transfer keeps the base behaviour. The timer advances only
 * when it is ticked in Update.
 */
using System.Security;
using UnityEngine;

/// <summary>
/// Custom bowl transfer step view.
/// </summary>
public class CustomBowlTransferStepView : BowlTransferStepView
{
    #region Private fields

    private Timer m_TransferDelayTimer;

    #endregion

    #region RecipeStepView overriden methods

    /// <summary>
    /// Creates the transfer delay timer.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // The timer is created idle and only runs when OnTransferOver starts it with 0.5 seconds.
        m_TransferDelayTimer = new Timer(0.0f);
        // When the timer finishes, OnTransferDelayCompleted finishes the step.
        m_TransferDelayTimer.m_OnDone += OnTransferDelayCompleted;
    }

    protected override void Update()
    {
        base.Update();

        if (m_TransferDelayTimer != null)
        {
            // This is the only place the timer is ticked, so the delay counts only while this view
            // updates.
            m_TransferDelayTimer.Update();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TransferDelayTimer != null)
        {
            // Unsubscribing stops the timer from calling back into a destroyed view.
            m_TransferDelayTimer.m_OnDone -= OnTransferDelayCompleted;
        }
    }

    #endregion

    #region BowlTransferStepView overriden methods

    /// <summary>
    /// Called when the transfer between bowls is completed.
    /// </summary>
    protected override void OnTransferOver()
    {
        if (m_RecipeStep.FinalBowlTransferInStep)
        {
            m_BowlFrom.m_MixtureController.m_TransferParticleSystem.Stop();
            // The particles stop immediately, and the step ends half a second later.
            m_TransferDelayTimer.Start(0.5f);
        }
        else
        {
            base.OnTransferOver();
        }
    }

    #endregion

    #region New methods
    
    private void OnTransferDelayCompleted()
    {
        OnStepFinish();
    }
    #endregion
}
