using UnityEngine;

/// <summary>
/// The view of a dipping step. The step's bowl stands at the scene setup's bowl anchor (moved there, or put there when
/// the setup does not move it into the scene) and its dessert at the dessert anchor; the dessert's DippingController
/// runs the dip. Once the items are shown the dessert can be dragged: dropped over the bowl it dips into the content,
/// which coats it, comes back, and the step ends; dropped away from the bowl it goes back undipped, to be tried again.
/// </summary>
public class DippingStepView<T> : RecipeStepView<T> where T : DippingRecipeStep
{
	#region Fields
	protected Bowl m_Bowl;
	protected Dessert m_Dessert;
	protected DippingController m_DippingController;
	#endregion

	#region MonoBehaviour Messages
	protected override void OnDestroy()
	{
		if (m_DippingController != null)
		{
			m_DippingController.UnregisterObserver(this);
			m_DippingController = null;
		}
		base.OnDestroy();
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		DippingSceneSetup sceneSetup = SceneSetup as DippingSceneSetup;
		m_Bowl = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepBowl()) as Bowl;
		m_Dessert = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepDessert()) as Dessert;
		RegisterRecipeItem(m_Bowl, sceneSetup.m_BowlAnchor.position, sceneSetup.m_BowlAnchor.localScale, true, sceneSetup.m_MoveBowlIntoScene);
		RegisterRecipeItem(m_Dessert, sceneSetup.m_DessertAnchor.position, sceneSetup.m_DessertAnchor.localScale);
		m_DippingController = m_Dessert.GetComponent<DippingController>();
		m_DippingController.RegisterObserver(this);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject != m_DippingController || !(args is DippingController.eDippingEvent))
		{
			return;
		}
		switch ((DippingController.eDippingEvent)args)
		{
			case DippingController.eDippingEvent.DRAG_BEGAN:
				PausePrompt();
				break;

			case DippingController.eDippingEvent.BACK_TO_IDLE:
				ResumePrompt();
				break;

			case DippingController.eDippingEvent.DIP_COMPLETED:
				m_Dessert.Dip(m_Bowl);
				break;

			case DippingController.eDippingEvent.DIP_SEQUENCE_COMPLETED:
				OnStepFinish();
				break;
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Once the items are shown, the dessert can be dragged to the bowl.
	/// </summary>
	protected override void OnDisplayCompleted()
	{
		m_DippingController.Init(m_Bowl);
		InactivityManager.Instance.StartInactivityObject();

		base.OnDisplayCompleted();
	}

	protected override void OnStepChanged()
	{
		base.OnStepChanged();

		m_DippingController.OnStepChange();
	}
	#endregion
}
