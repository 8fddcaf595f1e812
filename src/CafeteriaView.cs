using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Cafeteria view.
/// Displays the menus, from where the player select a food to cook.
/// </summary>
public class CafeteriaView : View
{
    #region Constant strings
    private const string RATE_THIS_APP = "DIALOG_PROMPT";
    private const string SALE_POPUP = "SALE_POPUP";
    #endregion

    #region Variables
    /// <summary>
    /// The cafeteria context.
    /// </summary>
    public CafeteriaContext m_Context;
    #endregion

    #region Exposed to inspector
    /// <summary>
    /// The food objects.
    /// </summary>
    [SerializeField]
    private GameObject m_FoodObjects;
    /// <summary>
    /// The window.
    /// </summary>
    [SerializeField]
    private GameObject m_Window;
    /// <summary>
    /// A list of locked items to represent if a recipe is not available
    /// </summary>
    public List<LockedMenuItems> m_LockedMenuItems = new List<LockedMenuItems>();
    #endregion

    #region Inherited from View
    /// <summary>
    /// Raises the view loaded event.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        m_Context.m_Parameters = parameters;
        UpdateLockedMenuItems();
        
        if (!SpecialOrderUIController.IsInstanceNull)
        {
            SpecialOrderUIController.Instance.UnloadSpecialOrderPanel();
        }

        CheckFromFinishedRecipe(parameters);
    }

    /// <summary>
    /// Raises the view opened event.
    /// </summary>
    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        m_Context.SetCurrentState(eCafeteriaStateId.ENTER_STATE);
    }

    /// <summary>
    /// Raises the focus gain event.
    /// </summary>
    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        if (m_Parameters.ContainsKey("FROM"))
        {
            if (m_Parameters["FROM"].Equals(RATE_THIS_APP) || m_Parameters["FROM"].Equals(SALE_POPUP))
            {
                (m_Context.CurrentState as CafeteriaState).Refresh();
            }
        }

        UpdateLockedMenuItems();
    }

    /// <summary>
    /// Raises the view closed event.
    /// </summary>
    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        m_Context.ViewClosed();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Update the locked item icon for all items in the cafeteria
    /// </summary>
    private void UpdateLockedMenuItems()
    {
        foreach (LockedMenuItems item in m_LockedMenuItems)
        {
            item.InitializeLock();
        }
    }

    /// <summary>
    /// Check if we reach this view by cooking a recipe
    /// </summary>
    /// <param name="parameters">Parameters from views manager</param>
    private void CheckFromFinishedRecipe(Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey("END_EVENT") && !RecipeManager.IsInstanceNull && !string.IsNullOrEmpty(RecipeManager.Instance.LastRecipeName))
        {
            RecipeManager.eEndEvents endEvent = (RecipeManager.eEndEvents)parameters["END_EVENT"];

            if(endEvent == RecipeManager.eEndEvents.FINISHED)
            {
                m_FoodObjects.SetActive(false);
                m_Window.SetActive(false);
            }
        }
    }
    #endregion
}
