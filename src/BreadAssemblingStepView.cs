/*
 * For the Sandwich recipe, holds back the base display-complete handling until the top bread slice
 * is placed, and stops the sandwich's idle animation once assembling starts.
 */
using UnityEngine;

/// <summary>
/// Non-generic form for use as a component.
/// </summary>
public class BreadAssemblingStepView : BreadAssemblingStepView<BreadAssemblingRecipeStep> {}

public class BreadAssemblingStepView<T> : AssemblingStepView<T> where T : BreadAssemblingRecipeStep
{	
	protected override void OnDisplayCompleted()
	{		
		// For other recipes nothing runs here, base handling included.
		if( RecipeManager.Instance.LastRecipeName == "Sandwich" )
		    (m_Dessert as Sandwich).PlaceTopBreadSlice( PostOnDisplayCompleted );
	} // end OnDisplsayCompleted().

	protected override void OnAssembleControllerAssembling()
	{
		base.OnAssembleControllerAssembling ();
		if( RecipeManager.Instance.LastRecipeName == "Sandwich" )
		    (m_Dessert as Sandwich).StopBreadAssemblingInactivityAnimation();	
	}

	// The top bread slice, shown as the step opened, is hidden again with the controllers reset.
	protected override void ResetAssembling()
	{
		base.ResetAssembling();
		if( RecipeManager.Instance.LastRecipeName == "Sandwich" )
		    (m_Dessert as Sandwich).TopBreadSlice.gameObject.SetActive(false);
	}

	// Callback for when the top bread slice has been placed onto the sandwich.
	void PostOnDisplayCompleted(GameObject animatedObject)
	{
		base.OnDisplayCompleted();
	} // end PostOnDisplayCompleted().
		
} // end BreadAssembleStepView.
