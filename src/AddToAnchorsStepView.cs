using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a step that puts items of its tray on anchors of its dessert (AddToAnchorsRecipeStep). The step's
/// dessert stands at the dessert anchor, and its anchors of the step's type take the items: an item of the tray
/// dropped over a free anchor goes onto it (LoadAndPlaceItem), where a copy of the item moves and stays, and the step
/// counts the item as added; one dropped away from every free anchor goes back to the tray; a tapped one goes onto the
/// first free anchor. The next button shows once each anchor holds an item. Going back to the previous step frees the
/// anchors of the step left and of the step reopened.
/// </summary>
public class AddToAnchorsStepView<T> : RecipeStepView<T>, IBakingTrayListener where T : AddToAnchorsRecipeStep
{
	#region Fields
	public Transform m_DessertAnchor;

	/// <summary>
	/// Sounds of an item set on an anchor, one played at random.
	/// </summary>
	[SerializeField]
	protected AudioClip[] m_RandomItemSetSFX;

	protected List<RecipeItemAnchor> m_Anchors = new List<RecipeItemAnchor>();
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		RecipeItem dessert = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepDessert());
		if (dessert != null)
		{
			RegisterRecipeItem(dessert, m_DessertAnchor.position, m_DessertAnchor.localScale);
			m_Anchors.AddRange(StepAnchors(dessert));
		}
	}
	#endregion

	#region IBakingTrayListener
	public virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
		RecipeItemAnchor anchor = m_Anchors.Find(freeAnchor => freeAnchor.IsFree);
		if (anchor != null)
		{
			LoadAndPlaceItem(itemContainer, anchor);
		}
	}

	public virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	/// <summary>
	/// The item goes onto the free anchor it was dropped over, if any.
	/// </summary>
	public virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
		Vector3 dropPosition = itemContainer.transform.position;
		RecipeItemAnchor anchor = m_Anchors.Find(freeAnchor => freeAnchor.IsFree && freeAnchor.Contains(dropPosition));
		if (anchor != null)
		{
			LoadAndPlaceItem(itemContainer, anchor);
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Going back to the previous step resets the step left and the step reopened: each frees its anchors, which held
	/// what it had put on them.
	/// </summary>
	protected override void Reset()
	{
		base.Reset();

		RecipeItem dessert = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepDessert());
		if (dessert != null)
		{
			StepAnchors(dessert).ForEach(anchor => anchor.FreeItem());
		}
	}

	/// <summary>
	/// The dessert's anchors of the step's type.
	/// </summary>
	protected List<RecipeItemAnchor> StepAnchors(RecipeItem dessert)
	{
		List<RecipeItemAnchor> anchors = new List<RecipeItemAnchor>(dessert.GetComponentsInChildren<RecipeItemAnchor>(true));
		return anchors.FindAll(anchor => anchor.AnchorType == m_RecipeStep.AnchorType);
	}

	protected override void LoadTray()
	{
		base.LoadTray();

		if (m_TrayController != null)
		{
			m_TrayController.TrayListener = this;
		}
	}

	protected override void OnStepStarted()
	{
		base.OnStepStarted();

		if (m_TrayController != null)
		{
			m_TrayController.OpenTray();
		}
	}

	/// <summary>
	/// Whether each of the step's anchors holds an item.
	/// </summary>
	protected bool AreAnchorsFull()
	{
		return m_Anchors.TrueForAll(anchor => !anchor.IsFree);
	}

	/// <summary>
	/// A copy of the container's item moves onto the anchor, and the step counts the item as added.
	/// </summary>
	protected virtual void LoadAndPlaceItem(ItemContainer itemContainer, RecipeItemAnchor anchor)
	{
		GameObject item = (GameObject)Instantiate(itemContainer.Item);
		item.transform.position = itemContainer.Item.transform.position;
		anchor.SetItem(item);
		AddItem(itemContainer.m_ItemId);
		OnItemSetToAnchor(itemContainer.m_ItemId);
	}

	/// <summary>
	/// Called once an item is set on an anchor: the next button shows when each anchor holds one.
	/// </summary>
	protected virtual void OnItemSetToAnchor(string itemID)
	{
		if (AreAnchorsFull())
		{
			ShowNextButton();
		}
	}
	#endregion
}
