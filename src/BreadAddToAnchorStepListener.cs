/*
 * Step listener whose ingredient-selected handler is empty, so the base listener's handling does
 * not run for this step.
 */
using UnityEngine;

public class BreadAddToAnchorStepListener : CommonRecipeStepListener
{
	//===========================================================================================================================================
	
	protected override void OnIngredientSelected(string ingredientName)
	{
	} // end OnIngredientSelected().
}
