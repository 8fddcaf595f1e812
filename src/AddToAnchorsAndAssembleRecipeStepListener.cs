using UnityEngine;

public class AddToAnchorsAndAssembleRecipeStepListener : CommonRecipeStepListener
{
    /// <summary>
    /// Processes all events on the RecipeStepCanvas.
    /// </summary>
    /// <typeparam name="T">T extends RecipeStepView.</typeparam>
    /// <param name="stepView">Originating RecipeStepView.</param>
    /// <param name="recipeStep">Originating RecipeStep.</param>
    /// <param name="eventName">Name of the event.</param>
    /// <param name="parameter">Parameter.</param>
    public override void OnRecipeStepEvent<T>(RecipeStepView<T> stepView, T recipeStep, string eventName, object parameter)
    {
        base.OnRecipeStepEvent(stepView, recipeStep, eventName, parameter);

        if (stepView != null)
        {
            switch (eventName)
            {
                case "ADDED_TO_ANCHOR":
                    break;
            }
        }

    }

    /// <summary>
    /// Called when an item is added to the anchor.
    /// </summary>
    /// <param name="itemId"> The itemId. </param>
    private void OnItemAddedToAnchor(string itemId)
    {
    }
}
