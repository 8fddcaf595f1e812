using UnityEngine;

/// <summary>
/// An object that hints at itself when the player idles: once its countdown starts, after m_InactivityTime seconds
/// it plays its hint (its own HintAnimation or a child's) until it is stopped. The time stands still while the game
/// is paused.
/// </summary>
public class InactivityObject : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_InactivityTime = 5.0f;
	[SerializeField]
	protected HintAnimation m_HintAnimation;

	private float m_Timer;
	private bool m_IsCounting;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_HintAnimation == null)
		{
			m_HintAnimation = GetComponentInChildren<HintAnimation>(true);
		}
	}

	protected virtual void Update()
	{
		if (!m_IsCounting || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer >= m_InactivityTime)
		{
			StartInactivityAnimation();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts the countdown to the hint anew.
	/// </summary>
	public void StartInactivityTimer()
	{
		m_Timer = 0f;
		m_IsCounting = true;
	}

	/// <summary>
	/// Plays the hint now.
	/// </summary>
	public void StartInactivityAnimation()
	{
		m_IsCounting = false;
		if (m_HintAnimation != null)
		{
			m_HintAnimation.StartAnimation();
		}
	}

	/// <summary>
	/// Stops the hint and the countdown.
	/// </summary>
	public void StopAnimation()
	{
		m_IsCounting = false;
		if (m_HintAnimation != null)
		{
			m_HintAnimation.StopAnimation();
		}
	}
	#endregion
}
