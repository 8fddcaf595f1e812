/*
 * Runs the thermos-choosing step. The view registers itself as its tray's listener. When the step
 * starts, it finds the source bowl by its "BowlFrom" tag, opens the tray, disables the bowl's
 * collider and stops its hint. Tapping or dropping a tray item highlights it, swaps the
 * SideSoupCup thermos sprite, and replaces the step's added item. It then sets the hint and
 * collider from the first-time special-order rule. The tray closes once the bowl reports it is
 * ready to pour. The non-generic class binds T for use as a component.
 */
using UnityEngine;
using System;


public class ThermosSelectionBowlTransferStepView : ThermosSelectionBowlTransferStepView<ThermosSelectionBowlTransferRecipeStep>
{
}

public class ThermosSelectionBowlTransferStepView<T> : BowlTransferStepView<T>, IBakingTrayListener where T : ThermosSelectionBowlTransferRecipeStep
{
	private const string BLENDER_BOWL_TAG = "BowlFrom";
	
	protected RecipeItem m_TransferItem;
	private HintAnimation m_HintAnimation;
	
	protected override void LoadTray()
	{
		base.LoadTray();
		if(m_TrayController != null)
		{
			m_TrayController.TrayListener = this;
		}
	}
	
	protected override void OnStepStarted()
	{
		// The source bowl comes from the current step's "BowlFrom" component ID and is resolved
		// before base.OnStepStarted runs.
		m_TransferItem = RecipeManager.Instance.GetRecipeItem(RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(BLENDER_BOWL_TAG));
		
		base.OnStepStarted();

		m_TrayController.OpenTray();
		ActivateCollider(false);
		// This expects the source bowl to carry a BowlTransferController.
		m_HintAnimation = m_TransferItem.GetComponent<BowlTransferController>().m_HintAnimation;
		TurnOnHintAnimation(false);
	}
	
	protected override void HandleBowlTransferEvent(BowlTransferController.eBowlObjectEvent bowlTransferEvent)
	{
		base.HandleBowlTransferEvent(bowlTransferEvent);
		if(bowlTransferEvent.Equals(BowlTransferController.eBowlObjectEvent.READY_TO_POUR))
		{
			m_TrayController.CloseTray();
		}
	}
	
	private void ActivateCollider(bool active = true)
	{
		if(m_TransferItem != null)
		{
			BoxCollider boxCollider = m_TransferItem.GetComponent<BoxCollider>();
			if(boxCollider != null)
			{
				boxCollider.enabled = active;
			}
		}
	}
	
	private void SelectItem(ItemContainer itemContainer)
	{
		m_TrayController.TrayDataController.HighlightItem(itemContainer.m_ItemId);
		
		(RecipeManager.Instance.BowlsInRecipe["SideSoupCup"] as ThermosBowl).SwitchSprite(itemContainer.m_ItemId);
		SaveManager.Instance.Save(GameConstants.SOUP_SAVED_THERMOS_KEY, itemContainer.m_ItemId);
	
		// Clearing first leaves exactly one chosen item, with amount 1.0, whenever the selection
		// changes.
		ClearAddedItems();
		AddItem(itemContainer.m_ItemId, 1.0f);
		// Outside the first-time experience the hint always runs. Inside it, the hint runs only
		// for the item the special order asks for. The collider, and so pouring, is enabled only
		// for a matching item in both cases.
		TurnOnHintAnimation(!RecipeManager.Instance.Recipe.IsFirstTimeUserExperience || SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId));
		
		ActivateCollider(SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId));
	}
	
	public void OnItemTouchTap(ItemContainer itemContainer)
	{
		SelectItem(itemContainer);
	}
	
	/// <summary>
	/// Dragging does nothing; only a tap or a drop selects.
	/// </summary>
	public void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}
	
	public void OnItemTouchDrop(ItemContainer itemContainer)
	{
		SelectItem(itemContainer);
	}
	
	private void TurnOnHintAnimation(bool active = true)
	{
		if(m_HintAnimation != null)
		{
			if(active)
			{
				m_HintAnimation.StartAnimation();
			}
			else
			{
				m_HintAnimation.StopAnimation();
			}
		}
	}
}
