/*
 * After the base handling, moves each added special ingredient under the ingredient-layer
 * controller's transform when one is set.
 */
using UnityEngine;

public class CupcakeLayerController : LayerController
{
	// =================================
	// Event Handlers
	// =================================
	
	protected override void OnSpecialIngredientAdded(SpecialIngredient specialIngredient)
	{
		base.OnSpecialIngredientAdded(specialIngredient);
		
		if (m_IngredientLayerController != null)
			specialIngredient.transform.parent = m_IngredientLayerController.transform;
	}
}
