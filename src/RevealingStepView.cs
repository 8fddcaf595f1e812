using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a revealing step. The step's component of the item tag stands at the scene setup's item anchor and its
/// revealing tool (tag RevealingTool), if any, at the tool anchor; the item's canvases are revealed where the finger
/// rubs them. Once the share of them revealed reaches the step's threshold, they are revealed whole and the step
/// ends; they take no touch once the step changes, until it opens again, when they are cleared.
/// </summary>
public class RevealingStepView<T> : RecipeStepView<T> where T : RevealingRecipeStep
{
	#region Fields
	protected const string DEFAULT_ITEM_TAG = "TargetItem";
	protected const string REVEALING_TOOL_TAG = "RevealingTool";

	/// <summary>
	/// The tag of the step's component whose canvases are revealed.
	/// </summary>
	protected string m_ItemTag;
	protected RecipeItem m_RevealingItem;
	protected RecipeItem m_RevealingTool;
	protected List<RevealingCanvas> m_Canvas = new List<RevealingCanvas>();

	private bool m_IsRevealed;
	#endregion

	#region Properties
	/// <summary>
	/// The share of the canvases revealed, from 0 to 1.
	/// </summary>
	protected float RevealedRatio
	{
		get
		{
			float revealed = 0f;
			foreach (RevealingCanvas canvas in m_Canvas)
			{
				revealed += canvas.RevealedRatio;
			}
			return m_Canvas.Count > 0 ? revealed / m_Canvas.Count : 0f;
		}
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		m_ItemTag = DEFAULT_ITEM_TAG;
	}

	protected override void Update()
	{
		base.Update();

		if (m_StepState == eStepState.PLAYING && !m_IsRevealed && m_Canvas.Count > 0 && RevealedRatio >= m_RecipeStep.RevealThreshold)
		{
			m_IsRevealed = true;
			OnRevealingCompleted();
		}
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		RevealingSceneSetup sceneSetup = SceneSetup as RevealingSceneSetup;
		m_RevealingItem = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(m_ItemTag));
		RegisterRecipeItem(m_RevealingItem, sceneSetup.m_ItemAnchor.position, sceneSetup.m_ItemAnchor.localScale);
		string toolID = m_RecipeStep.RetrieveComponentIDByTag(REVEALING_TOOL_TAG);
		if (toolID != null)
		{
			m_RevealingTool = RecipeManager.Instance.GetRecipeItem(toolID);
			RegisterRecipeItem(m_RevealingTool, sceneSetup.m_ToolAnchor.position, sceneSetup.m_ToolAnchor.localScale);
		}
		m_Canvas.AddRange(m_RevealingItem.GetComponentsInChildren<RevealingCanvas>(true));
		// The step starts anew each time it opens: the canvases, turned off as it last changed, are cleared and take touches.
		foreach (RevealingCanvas canvas in m_Canvas)
		{
			canvas.Clear();
			canvas.IsEnabled = true;
		}

		LoadAndPlaceButtons();
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Loads the step's buttons and places them; a revealing step has none of its own.
	/// </summary>
	protected virtual void LoadAndPlaceButtons()
	{
	}

	protected override void OnStepChanged()
	{
		base.OnStepChanged();

		foreach (RevealingCanvas canvas in m_Canvas)
		{
			canvas.Disable();
		}
	}

	/// <summary>
	/// The share revealed has reached the threshold: the canvases are revealed whole and the step ends.
	/// </summary>
	protected virtual void OnRevealingCompleted()
	{
		foreach (RevealingCanvas canvas in m_Canvas)
		{
			canvas.Fill();
		}
		OnStepFinish();
	}
	#endregion
}
