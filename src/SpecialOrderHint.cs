using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reminds the player, at the start of a step, of the special order's requests that the step can meet: it shows
/// their items for m_DisplayDuration seconds (the time stands still while the game is paused), then hides and calls
/// back with its object.
/// </summary>
public class SpecialOrderHint : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_DisplayDuration = 3.0f;
	[SerializeField]
	protected TextMesh m_RequestsText;

	private System.Action<GameObject> m_OnHintHidden;
	private float m_Timer = -1f;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Update()
	{
		if (m_Timer < 0f || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer -= Time.deltaTime;
		if (m_Timer < 0f)
		{
			gameObject.SetActive(false);
			if (m_OnHintHidden != null)
			{
				m_OnHintHidden(gameObject);
			}
		}
	}
	#endregion

	#region Public Methods
	public void DisplayHint(SpecialOrder specialOrder, List<SpecialOrderRequest> requests, System.Action<GameObject> onHintHidden)
	{
		m_OnHintHidden = onHintHidden;
		if (m_RequestsText != null)
		{
			m_RequestsText.text = string.Join(", ", requests.ConvertAll(request => request.RequestValue));
		}
		m_Timer = m_DisplayDuration;
	}
	#endregion
}
