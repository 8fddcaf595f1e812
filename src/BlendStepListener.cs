/*
 * Extends the common step listener for blend steps. All events still go through the common
 * handling first, and the BlendFailed and BlendSuccess events are recognised but do nothing more
 * here.
 */
using UnityEngine;

/// <summary>
/// Step listener related to all the events sent by the common BlendStepView.
/// </summary>
public class BlendStepListener : CommonRecipeStepListener
{
    #region CommonRecipeStepListener overriden methods

    /// <summary>
    /// Called when any event concerning an step are sent to the StepListener
    /// </summary>
    /// <param name="stepView">RecipeStepView that sends the event.</param>
    /// <param name="recipeStep">ReceipeStep related to the RecipeStepView.</param>
    /// <param name="eventName">Event type.</param>
    /// <param name="parameter">Parameter that is being sent.</param>
    public override void OnRecipeStepEvent<T>(RecipeStepView<T> stepView, T recipeStep, string eventName, object parameter = null)
    {
        // Running the base handler first keeps the add-item and ingredient selection behaviour for
        // blend steps.
        base.OnRecipeStepEvent(stepView, recipeStep, eventName, parameter);

        // A null stepView skips the blend-specific switch.
        if (stepView != null)
        {
            switch (eventName)
            {
                case "BlendFailed":
                    break;
                case "BlendSuccess":
                    break;
            }
        }
    }

    #endregion
}
