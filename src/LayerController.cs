/*
 * Awake subscribes this component's handlers to the bowl content controller's special-ingredient
 * added and removed delegates; each handler passes the ingredient straight to the ingredient layer
 * controller. OnDestroy removes the same handlers. With no bowl controller found, nothing is
 * subscribed. With no layer controller set, ingredients are dropped.
 */
using UnityEngine;

/// <summary>
/// Hands the special ingredients that the bowl's content controller adds and removes on to the ingredient layer
/// controller that stacks them.
/// </summary>
public class LayerController : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected BowlContentController m_BowlContentController;
	[SerializeField]
	protected IngredientLayerController m_IngredientLayerController;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_BowlContentController == null)
		{
			// GetComponentInParent searches this object first, then its ancestors.
			m_BowlContentController = GetComponentInParent<BowlContentController>();
		}
		if (m_BowlContentController != null)
		{
			m_BowlContentController.m_OnSpecialIngredientAdded += OnSpecialIngredientAdded;
			m_BowlContentController.m_OnSpecialIngredientRemoved += OnSpecialIngredientRemoved;
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_BowlContentController != null)
		{
			// Without this, the bowl controller would still hold handlers of a destroyed component
			// and call them on its next change.
			m_BowlContentController.m_OnSpecialIngredientAdded -= OnSpecialIngredientAdded;
			m_BowlContentController.m_OnSpecialIngredientRemoved -= OnSpecialIngredientRemoved;
		}
	}
	#endregion

	#region Event Handlers
	protected virtual void OnSpecialIngredientAdded(SpecialIngredient specialIngredient)
	{
		if (m_IngredientLayerController != null)
		{
			m_IngredientLayerController.OnSpecialIngredientAdded(specialIngredient);
		}
	}

	protected virtual void OnSpecialIngredientRemoved(SpecialIngredient specialIngredient)
	{
		if (m_IngredientLayerController != null)
		{
			m_IngredientLayerController.OnSpecialIngredientRemoved(specialIngredient);
		}
	}
	#endregion
}
