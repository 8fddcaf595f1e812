using UnityEngine;

/// <summary>
/// Pulses its object: the scale grows by m_PulseAmount and comes back to the initial scale once every
/// m_PulseDuration seconds, after m_StartDelay seconds when started with a delay. A pulse started with force keeps
/// going through a stop that is neither forced nor from a tap; a stop for another item leaves it. Stopping without
/// force lets the pulse under way end; the time stands still while the game is paused.
/// </summary>
public class BakingPulseHint : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_PulseAmount = 0.2f;
	[SerializeField]
	protected float m_PulseDuration = 0.5f;
	[SerializeField]
	protected float m_StartDelay = 1.0f;

	protected Vector3 m_InitialScale = Vector3.one;

	private bool m_IsPulsing;
	private bool m_IsForced;
	private bool m_StopAtPulseEnd;
	private float m_Timer;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_InitialScale = transform.localScale;
	}

	protected virtual void Update()
	{
		if (!m_IsPulsing || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer < 0f)
		{
			return;
		}
		if (m_Timer >= m_PulseDuration)
		{
			m_Timer %= m_PulseDuration;
			if (m_StopAtPulseEnd)
			{
				EndPulsing();
				return;
			}
		}
		transform.localScale = m_InitialScale * (1f + m_PulseAmount * Mathf.Sin(Mathf.PI * m_Timer / m_PulseDuration));
	}
	#endregion

	#region Public Methods
	public virtual void StartPulsing(bool forcePulsing)
	{
		StartPulsing(forcePulsing, false);
	}

	/// <summary>
	/// Starts pulsing, unless it pulses already and the start is not forced.
	/// </summary>
	public virtual void StartPulsing(bool forcePulsing, bool withDelay)
	{
		if (m_IsPulsing && !m_StopAtPulseEnd && !forcePulsing)
		{
			return;
		}
		m_IsPulsing = true;
		m_IsForced = forcePulsing;
		m_StopAtPulseEnd = false;
		m_Timer = withDelay ? -m_StartDelay : 0f;
	}

	public virtual void StopPulsing(bool forceStop)
	{
		StopPulsing(forceStop, false, null);
	}

	/// <summary>
	/// Stops the pulse (at once when forced, else at the end of the pulse under way), unless it is forced and the
	/// stop is not, or the stop is for another item than this object.
	/// </summary>
	public virtual void StopPulsing(bool forceStop, bool tapInput, GameObject item)
	{
		if (!m_IsPulsing || (item != null && item != gameObject) || (m_IsForced && !forceStop && !tapInput))
		{
			return;
		}
		if (forceStop || m_Timer < 0f)
		{
			EndPulsing();
		}
		else
		{
			m_StopAtPulseEnd = true;
		}
	}
	#endregion

	#region Private Methods
	private void EndPulsing()
	{
		m_IsPulsing = false;
		m_StopAtPulseEnd = false;
		transform.localScale = m_InitialScale;
	}
	#endregion
}
