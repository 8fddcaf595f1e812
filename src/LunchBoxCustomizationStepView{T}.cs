using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The view of a customisation step of the lunch box: the step's lunch box (its LunchBox component, a
/// LunchboxManager) stands at the lunch box anchor, or at the full view's anchor for a step that uses the full lunch
/// box view. What the player picks in the step's tray goes to the lunch box, by the step's nick name: the shape
/// tapped, the colour tapped to draw with (the drawing's canvases take touches during the drawing step alone), or the
/// sticker tapped or dragged onto it; each is added to the step's items (the shape in place of the one before), and
/// the next button then shows. A locked item plays the gift sequence: its sound, then the tray scrolls to the nearest
/// unlocked item; a shape of a pack not bought is refused, and the store popup offers its pack. A step that takes
/// screenshots at its end has the lunch box take its photos.
/// </summary>
public class LunchBoxCustomizationStepView<T> : RecipeStepView<T>, IBakingTrayListener where T : LunchBoxCustomizationRecipeStep
{
	#region Fields
	private const string LUNCH_BOX_COMPONENT_TAG = "LunchBox";
	private const float GIFT_SELECTED_SCROLL_DELAY = 0.5f;

	public Transform m_LunchBoxAnchor;
	public Transform m_FullLunchBoxAnchor;

	[SerializeField]
	private AudioClip m_GiftSelectedSFX;

	private LunchboxManager m_LunchboxManager;
	#endregion

	#region Properties
	protected LunchboxManager CurrentLunchboxManager
	{
		get { return m_LunchboxManager; }
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		m_LunchboxManager = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(LUNCH_BOX_COMPONENT_TAG)) as LunchboxManager;
		Transform anchor = m_RecipeStep.UseFullLunchBoxView ? m_FullLunchBoxAnchor : m_LunchBoxAnchor;
		RegisterRecipeItem(m_LunchboxManager, anchor.position, anchor.localScale);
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

		EnableDrawing(IsDrawingStep);
		if (m_TrayController != null)
		{
			m_TrayController.OpenTray();
		}
	}

	protected override void OnStepFinish()
	{
		EnableDrawing(false);
		if (m_RecipeStep.TakeScreenshotsOnStepEnd)
		{
			m_LunchboxManager.TakePhotos();
		}

		base.OnStepFinish();
	}
	#endregion

	#region IBakingTrayListener
	public virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
		switch (m_RecipeStep.StepNickName)
		{
			case RecipeManager.LUNCH_BOX_SHAPE_STEP_NICK_NAME:
				if (!LockableItem.IsItemUnlocked(itemContainer.m_ItemId))
				{
					OfferPackOfItem(itemContainer.m_ItemId);
					break;
				}
				m_LunchboxManager.ShapeLayer.SwitchLunchboxShape(itemContainer.m_ItemId);
				ClearAddedItems();
				ItemPicked(itemContainer.m_ItemId);
				break;

			case RecipeManager.LUNCH_BOX_DRAWING_STEP_NICK_NAME:
				m_LunchboxManager.DrawingLayer.OnColourSelected((ColorScrollDataItem)itemContainer.ScrollDataItem);
				ItemPicked(itemContainer.m_ItemId);
				break;

			case RecipeManager.LUNCH_BOX_STICKER_STEP_NICK_NAME:
				StickerLaid(m_LunchboxManager.StickerLayer.StickerManager.AddStickerFromTap(itemContainer));
				break;
		}
	}

	public virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	public virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
		if (m_RecipeStep.StepNickName == RecipeManager.LUNCH_BOX_STICKER_STEP_NICK_NAME)
		{
			StickerLaid(m_LunchboxManager.StickerLayer.StickerManager.AddStickerDragged(itemContainer));
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// The player picked a locked item: its sound plays, and the tray scrolls to the nearest unlocked item.
	/// </summary>
	protected void PlayGiftSelectedSequence()
	{
		AudioManager.Instance.PlaySFX(m_GiftSelectedSFX);

		LunchboxTrayController lunchboxTrayController = m_TrayController as LunchboxTrayController;
		if (lunchboxTrayController != null)
		{
			lunchboxTrayController.ScrollToNearestUnlocked(GIFT_SELECTED_SCROLL_DELAY);
		}
	}
	#endregion

	#region Private Methods
	private bool IsDrawingStep
	{
		get { return m_RecipeStep.StepNickName == RecipeManager.LUNCH_BOX_DRAWING_STEP_NICK_NAME; }
	}

	/// <summary>
	/// Lets the drawing's canvases take touches, or not.
	/// </summary>
	private void EnableDrawing(bool isEnabled)
	{
		if (isEnabled)
		{
			m_LunchboxManager.DrawingLayer.ActivateGlitter();
		}
		else
		{
			m_LunchboxManager.DrawingLayer.DeactivateGlitter();
		}
		m_LunchboxManager.DrawingLayer.DrawingCanvas.IsEnabled = isEnabled;
	}

	private void StickerLaid(DroppedItem sticker)
	{
		if (sticker != null)
		{
			ItemPicked(sticker.m_ItemId);
		}
	}

	private void ItemPicked(string itemId)
	{
		AddItem(itemId);
		ShowNextButton();
	}

	/// <summary>
	/// The player picked an item of a pack not bought: the store popup offers the pack.
	/// </summary>
	private void OfferPackOfItem(string itemId)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(GameConstants.STORE_PRODUCT_KEY, PackDefinition.Instance.GetPackForItem(itemId));
		FlowManager.Instance.TriggerAction(GameConstants.GO_TO_STORE_POPUP_ACTION, parameters, null, LoadSceneMode.Additive);
	}
	#endregion
}
