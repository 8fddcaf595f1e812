using UnityEngine;

/// <summary>
/// The view of a payoff step: once started, the confetti (the ConfettiMaker of Confetti/ConfettiMaker) rains for the
/// confetti time, then OnTimerEnded is called; with no confetti the timer does not run.
/// </summary>
public class PayoffStepView<T> : RecipeStepView<T> where T : PayoffRecipeStep
{
	#region Fields
	private const string CONFETTI_PREFAB = "ConfettiMaker";
	private const string CONFETTI_PATH = "Confetti";

	protected ConfettiMaker m_ConfettiMaker;

	private Timer m_ConfettiTimer;
	#endregion

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		m_ConfettiTimer = new Timer(CONFETTI_DURATION);
		m_ConfettiTimer.IsHandlingPauseManager = true;
		m_ConfettiTimer.m_OnDone += OnTimerEnded;
	}

	protected override void Update()
	{
		base.Update();
		m_ConfettiTimer.Update();
	}
	#endregion

	#region Protected Methods
	protected void StartConfetti()
	{
		m_ConfettiMaker = RecipeAssetsLoader.LoadAssetItem<ConfettiMaker>(CONFETTI_PREFAB, CONFETTI_PATH);
		if (m_ConfettiMaker != null)
		{
			m_ConfettiMaker.transform.parent = transform;
			m_ConfettiMaker.Begin();
			m_ConfettiTimer.Start();
		}
	}

	/// <summary>
	/// Called when the confetti has rained for its time.
	/// </summary>
	protected virtual void OnTimerEnded()
	{
	}
	#endregion
}
