using UnityEngine;

/// <summary>
/// Cafeteria requirement reveal.
/// Shows the objective for current recipe.
/// </summary>
public class CafeteriaRequirementRevealState : CafeteriaState
{
    #region Inherited from CafeteriaState
    /// <summary>
    /// Handler for when the state is begun
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();

        DisplayChallenge();
        StartEndPhase();
    }

    /// <summary>
    /// Retrieves the id of the next state to get
    /// </summary>
    /// <returns>The tate identifier</returns>
    public override string GetNextStateId()
    {
        return eCafeteriaStateId.EMPTY_STATE;
    }    
    #endregion

    #region Private methods
    /// <summary>
    /// Displays the challenge bubble
    /// </summary>
    private void DisplayChallenge()
    {
        AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_WishBubble_Pop", false, 0.0f, 1.0f);
        m_CafeteriaContext.ToughtBubble.gameObject.SetActive(true);
    }    
    #endregion
}
