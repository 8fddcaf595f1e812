using UnityEngine;

/// <summary>
/// Pulses a step's next button once it shows: the scale grows by m_PulseAmount and comes back to the initial scale
/// once every m_PulseDuration seconds, landing on the initial scale at the end of each pulse. The prompt pauses
/// (the pulse stops) while the step view has lost the focus.
/// </summary>
public class BakingPulseNextButtonAnimation : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_PulseAmount = 0.1f;
	[SerializeField]
	protected float m_PulseDuration = 0.6f;

	protected bool m_IsPulsing;
	protected Vector3 m_InitialScale = Vector3.one;

	private float m_Timer;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_InitialScale = transform.localScale;
	}

	protected virtual void Start()
	{
		StartPulsing();
	}

	protected virtual void Update()
	{
		if (!m_IsPulsing || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer >= m_PulseDuration)
		{
			m_Timer = 0f;
			transform.localScale = m_InitialScale;
			return;
		}
		transform.localScale = m_InitialScale * (1f + m_PulseAmount * Mathf.Sin(Mathf.PI * m_Timer / m_PulseDuration));
	}
	#endregion

	#region Public Methods
	public virtual void StartPulsing()
	{
		m_IsPulsing = true;
		m_Timer = 0f;
	}

	public virtual void StopPulsing()
	{
		m_IsPulsing = false;
		transform.localScale = m_InitialScale;
	}

	public virtual void PausePrompt()
	{
		StopPulsing();
	}
	#endregion
}
