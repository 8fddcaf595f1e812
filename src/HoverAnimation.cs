using UnityEngine;

/// <summary>
/// Makes its object hover: it rises and sinks by m_Height above where it rests, once every m_Period seconds, until
/// the hovering stops and it is put back where it rests. The time stands still while the game is paused.
/// </summary>
public class HoverAnimation : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_Height = 10.0f;
	[SerializeField]
	protected float m_Period = 1.5f;

	protected Vector3 m_RestPosition;
	protected float m_Timer;
	protected bool m_IsHovering;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Update()
	{
		if (!m_IsHovering || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		transform.localPosition = m_RestPosition + Vector3.up * (m_Height * 0.5f * (1.0f - Mathf.Cos(2.0f * Mathf.PI * m_Timer / m_Period)));
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts hovering from where the object is; fromHighest starts it at the top of its rise.
	/// </summary>
	public void StartHovering(bool fromHighest)
	{
		if (!m_IsHovering)
		{
			m_IsHovering = true;
			m_RestPosition = transform.localPosition;
			m_Timer = fromHighest ? m_Period * 0.5f : 0.0f;
		}
	}

	/// <summary>
	/// Stops hovering and puts the object back where it rests.
	/// </summary>
	public void StopHovering()
	{
		if (m_IsHovering)
		{
			m_IsHovering = false;
			transform.localPosition = m_RestPosition;
		}
	}
	#endregion
}
