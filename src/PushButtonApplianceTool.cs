using UnityEngine;

/// <summary>
/// An appliance worked by one button that the player holds down: an oven, a freezer, a boiler. Init puts the dessert in
/// it and starts it. While the button (a UIButton among the subjects it watches) is held, the completion ratio rises by
/// m_CompletionRatioIncrementStep a second; while it is up, the ratio falls by m_CompletionRatioDecrementStep a second.
/// From m_OkStateStartThreshold the appliance is OK, and the button released there ends it in SUCCESS; held until
/// m_FailStateStartThreshold, it fails (FAIL: the dessert is burnt). Its observers are told of each state (eState), of
/// each press (eActionEvent.TAP) and, at the end, of the result (true or false).
/// </summary>
public class PushButtonApplianceTool : ApplianceTool
{
	#region Types
	public enum eState
	{
		NORMAL,
		OK,
		SUCCESS,
		FAIL
	}

	public enum eActionEvent
	{
		TAP
	}
	#endregion

	#region Fields
	protected const float DEFAULT_COMPLETION_RATIO_INCREMENT_STEP = 0.25f;

	/// <summary>
	/// Where the dessert stands in the appliance, and the space it must fit in.
	/// </summary>
	[SerializeField]
	protected Transform m_DessertAnchor;
	[SerializeField]
	protected Collider m_DessertSpace;

	/// <summary>
	/// The meter's fill: its width (x scale) is the completion ratio.
	/// </summary>
	[SerializeField]
	protected Transform m_Meter;
	[SerializeField]
	protected Animation m_FailAnimation;
	[SerializeField]
	protected AudioClip m_FailSFX;

	/// <summary>
	/// The ratio gained each second the button is held, and lost each second it is up; a step of 0 or less takes the
	/// default (the decrement, twice the increment).
	/// </summary>
	[SerializeField]
	protected float m_CompletionRatioIncrementStep;
	[SerializeField]
	protected float m_CompletionRatioDecrementStep;
	[SerializeField]
	protected float m_OkStateStartThreshold = 0.6f;
	[SerializeField]
	protected float m_FailStateStartThreshold = 0.9f;

	protected RecipeItem m_Dessert;
	protected eState m_CurrentState = eState.NORMAL;
	protected float m_CompletionRatio;
	protected bool m_IsButtonDown;
	protected bool m_FailSFXPlayed;

	/// <summary>
	/// The seconds spent in the OK state, and the seconds the held button takes through it: the time the player has
	/// to release the button, else the dessert fails.
	/// </summary>
	protected float m_TapMechanicTimeSpentInOKState;
	protected float m_TapMechanicTimeToWinOrFail;
	#endregion

	#region Properties
	public Transform DessertAnchor
	{
		get { return m_DessertAnchor; }
	}

	public Collider DessertSpace
	{
		get { return m_DessertSpace; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Update()
	{
		if (m_Dessert == null || PauseManager.Instance.IsPaused)
		{
			return;
		}

		if (m_CurrentState == eState.SUCCESS || m_CurrentState == eState.FAIL)
		{
			FinishedStateBehaviour();
		}
		else
		{
			if (m_IsButtonDown)
			{
				IncreaseCompletion();
			}
			else if (m_CompletionRatio > 0.0f)
			{
				DecreaseCompletion();
			}

			if (m_CurrentState == eState.NORMAL || m_CurrentState == eState.OK)
			{
				NormalStateBehaviour();
			}
		}

		UpdateMeter();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Puts the dessert in the appliance and starts it, the button up and the ratio at 0.
	/// </summary>
	public virtual void Init(RecipeItem dessert)
	{
		m_Dessert = dessert;
		ClearProgress();
		InitializeApplianceParameters();
		m_TapMechanicTimeToWinOrFail = (m_FailStateStartThreshold - m_OkStateStartThreshold) / m_CompletionRatioIncrementStep;
		InitializeInteriorAnimation();
		UpdateMeter();
	}

	public override void Reset()
	{
		base.Reset();
		ClearProgress();
	}

	/// <summary>
	/// Presses and releases of the button.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_Dessert == null || !(subject is UIButton) || !(args is ButtonComponent.ButtonState) || m_CurrentState == eState.SUCCESS || m_CurrentState == eState.FAIL)
		{
			return;
		}

		ButtonComponent.ButtonState buttonState = (ButtonComponent.ButtonState)args;
		if (buttonState == ButtonComponent.ButtonState.ButtonDown && !m_IsButtonDown)
		{
			OnButtonDown();
		}
		else if ((buttonState == ButtonComponent.ButtonState.ButtonUp || buttonState == ButtonComponent.ButtonState.ButtonCancel) && m_IsButtonDown)
		{
			OnButtonReleased();
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Sets the steps and thresholds of the appliance's kind: here, the default steps for those not set.
	/// </summary>
	protected virtual void InitializeApplianceParameters()
	{
		if (m_CompletionRatioIncrementStep <= 0.0f)
		{
			m_CompletionRatioIncrementStep = DEFAULT_COMPLETION_RATIO_INCREMENT_STEP;
		}

		if (m_CompletionRatioDecrementStep <= 0.0f)
		{
			m_CompletionRatioDecrementStep = m_CompletionRatioIncrementStep * 2.0f;
		}
	}

	/// <summary>
	/// Readies what moves inside the appliance as the dessert cooks; called by Init.
	/// </summary>
	protected virtual void InitializeInteriorAnimation()
	{
	}

	/// <summary>
	/// Moves what is inside the appliance to the completion ratio; called when it rises.
	/// </summary>
	protected virtual void UpdateInteriorAnimation()
	{
	}

	protected virtual void OnButtonDown()
	{
		m_IsButtonDown = true;
		NotifyObservers(eActionEvent.TAP);
	}

	/// <summary>
	/// The button released in the OK state ends the appliance in SUCCESS.
	/// </summary>
	protected virtual void OnButtonReleased()
	{
		m_IsButtonDown = false;
		if (m_CurrentState == eState.OK)
		{
			SetState(eState.SUCCESS);
		}
	}

	/// <summary>
	/// Raises the ratio by a second's increment over the frame; at the OK threshold the appliance is OK, and at the
	/// fail threshold it fails.
	/// </summary>
	protected virtual void IncreaseCompletion()
	{
		m_CompletionRatio = Mathf.Min(1.0f, m_CompletionRatio + m_CompletionRatioIncrementStep * Time.deltaTime);
		UpdateInteriorAnimation();

		if (m_CompletionRatio >= m_FailStateStartThreshold)
		{
			OnFailingState();
			SetState(eState.FAIL);
		}
		else if (m_CompletionRatio >= m_OkStateStartThreshold)
		{
			m_TapMechanicTimeSpentInOKState += Time.deltaTime;
			SetState(eState.OK);
		}
	}

	/// <summary>
	/// Lowers the ratio by a second's decrement over the frame, the appliance back to NORMAL below the OK threshold.
	/// </summary>
	protected virtual void DecreaseCompletion()
	{
		m_CompletionRatio = Mathf.Max(0.0f, m_CompletionRatio - m_CompletionRatioDecrementStep * Time.deltaTime);

		if (m_CompletionRatio < m_OkStateStartThreshold)
		{
			SetState(eState.NORMAL);
		}
	}

	/// <summary>
	/// Each frame while the appliance runs (NORMAL or OK).
	/// </summary>
	protected virtual void NormalStateBehaviour()
	{
	}

	/// <summary>
	/// Each frame once the appliance has ended.
	/// </summary>
	protected virtual void FinishedStateBehaviour()
	{
	}

	protected virtual void SuccessStateBehaviour()
	{
		End(true);
	}

	/// <summary>
	/// Plays the fail sound, unless it was played already, and ends the appliance.
	/// </summary>
	protected virtual void FailStateBehaviour()
	{
		if (!m_FailSFXPlayed)
		{
			AudioManager.Instance.PlaySFX(m_FailSFX);
			m_FailSFXPlayed = true;
		}
		End(false);
	}

	/// <summary>
	/// The dessert starts to fail: the fail animation plays.
	/// </summary>
	protected virtual void OnFailingState()
	{
		PlayFailAnimation();
	}

	protected virtual void PlayFailAnimation()
	{
		if (m_FailAnimation != null)
		{
			m_FailAnimation.Play();
		}
	}

	protected virtual void UpdateMeter()
	{
		if (m_Meter != null)
		{
			m_Meter.localScale = new Vector3(m_CompletionRatio, m_Meter.localScale.y, m_Meter.localScale.z);
		}
	}

	/// <summary>
	/// Enters the state, tells the observers, and runs the state's behaviour; the state the appliance is in already
	/// changes nothing.
	/// </summary>
	protected void SetState(eState state)
	{
		if (m_CurrentState == state)
		{
			return;
		}

		m_CurrentState = state;
		NotifyObservers(state);

		if (state == eState.SUCCESS)
		{
			SuccessStateBehaviour();
		}
		else if (state == eState.FAIL)
		{
			FailStateBehaviour();
		}
	}

	/// <summary>
	/// Tells the observers of the result: true on success, false on failure.
	/// </summary>
	protected void End(bool success)
	{
		m_IsButtonDown = false;
		NotifyObservers(success);
	}
	#endregion

	#region Private Methods
	private void ClearProgress()
	{
		m_CurrentState = eState.NORMAL;
		m_CompletionRatio = 0.0f;
		m_TapMechanicTimeSpentInOKState = 0.0f;
		m_IsButtonDown = false;
		m_FailSFXPlayed = false;
	}
	#endregion
}
