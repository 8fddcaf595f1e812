using UnityEngine;

/// <summary>
/// The view of a sprinkles step. The step's dessert stands at the scene setup's dessert anchor, at the setup's scale;
/// its sprinkles canvas (under the dessert's child that the step names as the canvas parent, else anywhere in the
/// dessert) takes no touch until the player picks sprinkles in the step's tray. A tap on (or a drop of) a tray item
/// loads its sprinkles' brush on the canvas, which a finger then lays over the dessert where it goes; the sprinkles are
/// added to the step, the hint over the dessert plays, and the next button shows.
/// </summary>
public class SprinklesStepView<T> : RecipeStepView<T>, IBakingTrayListener where T : SprinklesRecipeStep
{
	#region Fields
	protected RecipeItem m_Dessert;
	protected SprinklesCanvas m_Canvas;
	protected SprinklesHint m_Hint;
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		SprinklesSceneSetup sceneSetup = SceneSetup as SprinklesSceneSetup;
		m_Dessert = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepDessert());
		RegisterRecipeItem(m_Dessert, sceneSetup.m_DessertAnchor.position, Vector3.one * sceneSetup.InitScale());

		Transform canvasParent = string.IsNullOrEmpty(m_RecipeStep.CanvasParent) ? m_Dessert.transform : m_Dessert.transform.Find(m_RecipeStep.CanvasParent);
		m_Canvas = canvasParent.GetComponentInChildren<SprinklesCanvas>(true);
		m_Canvas.Disable();
		m_Hint = canvasParent.GetComponentInChildren<SprinklesHint>(true);
	}
	#endregion

	#region IBakingTrayListener
	public void OnItemTouchTap(ItemContainer itemContainer)
	{
		SelectSprinkles(itemContainer);
	}

	public void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	public void OnItemTouchDrop(ItemContainer itemContainer)
	{
		SelectSprinkles(itemContainer);
	}
	#endregion

	#region Protected Methods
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

	protected override void OnStepChanged()
	{
		base.OnStepChanged();

		m_Canvas.Disable();
		if (m_Hint != null)
		{
			m_Hint.StopAnimation();
		}
	}

	/// <summary>
	/// Loads the brush of the item's sprinkles on the canvas, which then takes the finger.
	/// </summary>
	protected virtual void SelectSprinkles(ItemContainer itemContainer)
	{
		SprinklesDataItem sprinkles = itemContainer.ScrollDataItem as SprinklesDataItem;
		if (sprinkles == null)
		{
			return;
		}
		m_Canvas.BrushTexture = sprinkles.m_BrushTexture;
		m_Canvas.BrushScale = sprinkles.m_BrushScale;
		m_Canvas.IsEnabled = true;
		AddItem(itemContainer.m_ItemId);
		if (m_Hint != null)
		{
			m_Hint.StartAnimation();
		}
		ShowNextButton();
	}
	#endregion
}
