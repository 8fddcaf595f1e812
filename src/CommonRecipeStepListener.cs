/*
 * The base step listener for events sent by add-to-anchor and ingredient-list step views. Add-item
 * events go to the special order UI, with a null item when an addition was denied. Item-placed and
 * ingredient-selected events store the name and start a 0.75-second timer. When that timer
 * finishes, OnIngredientSelected receives the most recently stored name.
 */
using UnityEngine;

/// <summary>
/// Common recipe step listener.
/// </summary>
public class CommonRecipeStepListener : RecipeStepListener
{
    #region Public fields

    /// <summary>
    /// The <c>ForceShow</c> flag.
    /// </summary>
    public bool m_ForceShow;

    /// <summary>
    /// The selected ingredient's name.
    /// </summary>
    private string m_SelectedIngredient;

    /// <summary>
    /// The selected ingredient's timer.
    /// </summary>
    private Timer m_Timer = new Timer(0.75f);

    #endregion

    #region Unity methods

    protected virtual void Update()
    {
        // The selection timer advances only here, so the callback fires only while this component
        // is updating.
        m_Timer.Update();
    }

    protected virtual void Awake()
    {
        // Subscribed in Awake and unsubscribed in OnDestroy, so there is exactly one subscription
        // for the component's lifetime.
        m_Timer.m_OnDone += PerformSelection;
    }

    protected virtual void OnDestroy()
    {
        m_Timer.m_OnDone -= PerformSelection;
    }
    #endregion

    #region Protected methods

    /// <summary>
    /// Called with the selected ingredient once the selection timer is done.
    /// </summary>
    protected virtual void OnIngredientSelected(string ingredientName)
    {}

    #endregion

    #region RecipeStepListener overriden methods

    /// <summary>
    /// Called when any event concerning an step are sent to the StepListener
    /// </summary>
    /// <param name="stepView">RecipeStepView that sends the event.</param>
    /// <param name="recipeStep">ReceipeStep related to the RecipeStepView.</param>
    /// <param name="eventName">Event type.</param>
    /// <param name="parameter">Parameter that is being sent.</param>
    public override void OnRecipeStepEvent<T>(RecipeStepView<T> stepView, T recipeStep, string eventName, object parameter = null)
    {
        base.OnRecipeStepEvent(stepView, recipeStep, eventName, parameter);

        if (stepView != null)
        {
            switch (eventName)
            {
                #region AddToAnchorsStepView

                case "ADD_ITEM_EVENT":
                    // The parameter must be the item name as a string. The m_ForceShow flag is
                    // passed along to the UI.
                    SpecialOrderUIController.Instance.SpecialOrderUI.OnItemAdded((string)parameter, m_ForceShow);
                    break;
                case "ADD_ITEM_DENIED_EVENT":
                    // A denied addition is reported to the UI with a null item and no force show.
                    SpecialOrderUIController.Instance.SpecialOrderUI.OnItemAdded(null, false);
                    break;

                #endregion

                #region IngredientListStepView

                case "ADDED_TO_ANCHOR":
                case "INGREDIENT_SELECTED":
                    // Both events share this handling. A parameter that is not a string is stored
                    // as null.
                    m_SelectedIngredient = parameter as string;
                    m_Timer.Start();
                    break;
                #endregion
            }
        }
    }

    #endregion

    #region Private methods

    private void PerformSelection()
    {
        // Passes the name stored most recently, which may have changed since the timer started.
        OnIngredientSelected(m_SelectedIngredient);
    }

    #endregion
}
