using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a slush pouring step. The step's glass (tag TargetItem) stands at the scene setup's glass anchor; once
/// it is shown, the jug of slush (tag BowlFrom) comes over the glass's transfer anchor (sliding there, or put there
/// when the setup does not slide it). The player then tilts the jug: as long as the pour lasts, the share of the slush
/// poured out of the jug's mixture goes from the jug into the glass; the next button shows once the glass has some.
/// </summary>
public class SlushPouringStepView<T> : RecipeStepView<T> where T : SlushPouringRecipeStep
{
	#region Fields
	protected const string JUG_TAG = "BowlFrom";
	protected const string GLASS_TAG = "TargetItem";

	protected Bowl m_Jug;
	protected Bowl m_Glass;
	protected DynamicMixture m_Mixture;

	/// <summary>
	/// The jug's slush when the pour began, and the share of the jug it filled.
	/// </summary>
	private Dictionary<string, float> m_Slush;
	private float m_StartRatio;
	private float m_LastRatio;
	#endregion

	#region MonoBehaviour Messages
	protected override void OnDestroy()
	{
		if (m_Mixture != null)
		{
			m_Mixture.UnregisterObserver(this);
			m_Mixture = null;
		}
		base.OnDestroy();
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		SlushPouringSceneSetup sceneSetup = SceneSetup as SlushPouringSceneSetup;
		m_Glass = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(GLASS_TAG)) as Bowl;
		m_Jug = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(JUG_TAG)) as Bowl;
		RegisterRecipeItem(m_Glass, sceneSetup.m_GlassAnchor.position, sceneSetup.m_GlassAnchor.localScale);
		m_Mixture = m_Jug.GetComponentInChildren<DynamicMixture>(true);
		m_Mixture.RegisterObserver(this);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject == m_Mixture && args is DynamicMixture.ePouringEvent && (DynamicMixture.ePouringEvent)args == DynamicMixture.ePouringEvent.POURING_MIXTURE_RATIO_CHANGED)
		{
			PourIntoGlass();
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Once the glass is shown, the jug comes over it.
	/// </summary>
	protected override void OnDisplayCompleted()
	{
		base.OnDisplayCompleted();

		SlushPouringSceneSetup sceneSetup = SceneSetup as SlushPouringSceneSetup;
		RegisterRecipeItem(m_Jug, m_Glass.TransferAnchor.position, m_Jug.transform.localScale, true, sceneSetup.m_SlideBowlInOut);
		m_ItemPositionner.DisplaySingleItem(m_Jug, OnJugOverGlass);
	}

	protected override void OnStepChanged()
	{
		base.OnStepChanged();

		m_Mixture.EnablePouring(false);
	}
	#endregion

	#region Private Methods
	private void OnJugOverGlass()
	{
		m_Slush = new Dictionary<string, float>(m_Jug.CurrentIngredientsInBowl);
		m_StartRatio = m_LastRatio = m_Mixture.CurrentMixtureRatio;
		m_Mixture.EnablePouring(true);
	}

	/// <summary>
	/// Moves the slush poured since the last time from the jug into the glass.
	/// </summary>
	private void PourIntoGlass()
	{
		float poured = m_LastRatio - m_Mixture.CurrentMixtureRatio;
		if (poured <= 0f || m_StartRatio <= 0f)
		{
			return;
		}
		foreach (KeyValuePair<string, float> slush in m_Slush)
		{
			float quantity = slush.Value * poured / m_StartRatio;
			m_Glass.AddIngredient(slush.Key, quantity, true);
			m_Jug.AddIngredient(slush.Key, -quantity, true);
		}
		m_LastRatio = m_Mixture.CurrentMixtureRatio;
		ShowNextButton();
	}
	#endregion
}
