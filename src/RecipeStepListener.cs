using UnityEngine;

/// <summary>
/// Hears the events of a recipe step view (an item added, an addition denied, an ingredient selected ...): the view
/// that the scene gives a listener tells it of each. Subclasses act on the events they know.
/// </summary>
public class RecipeStepListener : MonoBehaviour
{
	#region Public Methods
	/// <summary>
	/// Called with each event of the step view, its step and the event's parameter.
	/// </summary>
	public virtual void OnRecipeStepEvent<T>(RecipeStepView<T> stepView, T recipeStep, string eventName, object parameter = null) where T : RecipeStep
	{
		Debug.Log("RecipeStepListener: " + eventName + " in step " + (recipeStep != null ? recipeStep.StepNickName : string.Empty));
	}
	#endregion
}
