using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a step that pours one bowl into another. The step's source bowl (tag BowlFrom) stands at the source
/// anchor and the destination bowl (tag BowlTo) at the destination anchor; once they are shown, the source's
/// BowlTransferController runs the transfer: the player drags the source over the destination, where it stops to pour
/// while the player tilts it, and the content goes over as it is poured. Once the transfer is over, the step ends by
/// itself when it is the step's last transfer, else the next button shows.
/// </summary>
public class BowlTransferStepView<T> : RecipeStepView<T> where T : BowlTransferRecipeStep
{
	#region Fields
	protected const string BOWL_FROM_TAG = "BowlFrom";
	protected const string BOWL_TO_TAG = "BowlTo";

	public Transform m_BowlFromAnchor;
	public Transform m_BowlToAnchor;

	protected BowlTransferController m_BowlFrom;
	protected Bowl m_BowlTo;
	#endregion

	#region MonoBehaviour Messages
	/// <summary>
	/// Nothing to set up before the step loads; views of a kind set up their own here.
	/// </summary>
	protected virtual void Start()
	{
	}

	protected override void OnDestroy()
	{
		if (m_BowlFrom != null)
		{
			m_BowlFrom.UnregisterObserver(this);
			m_BowlFrom = null;
		}
		base.OnDestroy();
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		Bowl bowlFrom = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(BOWL_FROM_TAG)) as Bowl;
		m_BowlTo = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(BOWL_TO_TAG)) as Bowl;
		RegisterRecipeItem(bowlFrom, m_BowlFromAnchor.position, m_BowlFromAnchor.localScale);
		RegisterRecipeItem(m_BowlTo, m_BowlToAnchor.position, m_BowlToAnchor.localScale);
		m_BowlFrom = bowlFrom.BowlTransferController;
		m_BowlFrom.RegisterObserver(this);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject == m_BowlFrom && args is BowlTransferController.eBowlObjectEvent)
		{
			HandleBowlTransferEvent((BowlTransferController.eBowlObjectEvent)args);
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Going back to the previous step resets the step left and the step reopened: what its transfer poured goes out
	/// of the destination bowl and back into the source bowl, which is ready to pour again.
	/// </summary>
	protected override void Reset()
	{
		base.Reset();

		Bowl bowlFrom = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(BOWL_FROM_TAG)) as Bowl;
		Bowl bowlTo = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag(BOWL_TO_TAG)) as Bowl;
		foreach (KeyValuePair<string, float> ingredient in m_RecipeStep.AddedIngredientsToBowl)
		{
			bowlTo.AddIngredient(ingredient.Key, -ingredient.Value, true);
		}
		m_RecipeStep.AddedIngredientsToBowl.Clear();
		bowlFrom.BowlTransferController.ResetBowl(m_BowlFromAnchor, m_RecipeStep.RemovedIngredientsFromBowl, null);
	}

	/// <summary>
	/// Once the bowls are shown, the source can be dragged to the destination.
	/// </summary>
	protected override void OnDisplayCompleted()
	{
		m_BowlFrom.InitBowlTransfer(m_BowlFromAnchor, m_BowlTo);

		base.OnDisplayCompleted();
	}

	protected override void OnStepChanged()
	{
		base.OnStepChanged();

		m_BowlFrom.GetReadyToExit();
	}

	protected virtual void HandleBowlTransferEvent(BowlTransferController.eBowlObjectEvent bowlTransferEvent)
	{
		switch (bowlTransferEvent)
		{
			case BowlTransferController.eBowlObjectEvent.DRAG_BEGAN:
				PausePrompt();
				break;

			case BowlTransferController.eBowlObjectEvent.BACK_TO_IDLE:
				ResumePrompt();
				break;

			case BowlTransferController.eBowlObjectEvent.POURING_DONE:
				OnTransferOver();
				break;
		}
	}

	/// <summary>
	/// Called when the transfer between the bowls is over.
	/// </summary>
	protected virtual void OnTransferOver()
	{
		if (m_RecipeStep.FinalBowlTransferInStep)
		{
			OnStepFinish();
		}
		else
		{
			ShowNextButton();
		}
	}
	#endregion
}
