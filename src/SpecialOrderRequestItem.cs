using UnityEngine;

/// <summary>
/// Shows one request of a special order: the icon of what it asks for, a static check mark once it is
/// accomplished, and a completion star; it can pulse to remind the player of it.
/// </summary>
public class SpecialOrderRequestItem : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The star of an accomplished request.
	/// </summary>
	public LandanoSprite m_CompletionStar;

	[SerializeField]
	protected LandanoSprite m_RequestIcon;

	/// <summary>
	/// The static check mark, shown while the request is accomplished.
	/// </summary>
	[SerializeField]
	protected GameObject m_Checkmark;

	/// <summary>
	/// The animation played while the request pulses.
	/// </summary>
	[SerializeField]
	protected Animation m_PulseAnimation;

	private SpecialOrderRequest m_Request;
	#endregion

	#region Properties
	/// <summary>
	/// The request shown.
	/// </summary>
	public SpecialOrderRequest Request
	{
		get { return m_Request; }
	}

	public string RequestType
	{
		get { return m_Request != null ? m_Request.RequestType : null; }
	}

	public string RequestValue
	{
		get { return m_Request != null ? m_Request.RequestValue : null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the request: its icon, fitted to the cell size when resize is set, and whether it is accomplished.
	/// </summary>
	public void UpdateRequest(SpecialOrderRequest request, bool resize, Vector2 cellSize)
	{
		m_Request = request;
		SetSprite(request.RequestType, request.RequestValue, request.IconPath, resize, cellSize);
		ActivateCompletion(request.IsAccomplished);
	}

	/// <summary>
	/// Shows the completion star while the request is accomplished.
	/// </summary>
	public void ShowCompletionStar()
	{
		if (m_CompletionStar != null)
		{
			m_CompletionStar.gameObject.SetActive(m_Request.IsAccomplished);
		}
	}

	public void Pulse(bool isPulsing)
	{
		if (m_PulseAnimation == null)
		{
			return;
		}
		if (isPulsing)
		{
			m_PulseAnimation.Play();
		}
		else
		{
			m_PulseAnimation.Stop();
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Shows the sprite of the requested value (from the request type's icons at the icon path).
	/// </summary>
	protected virtual void SetSprite(string requestType, string requestValue, string iconPath, bool resize, Vector2 cellSize)
	{
		m_RequestIcon.gameObject.SetActive(true);
		m_RequestIcon.SwitchSprite(requestValue);
		if (resize)
		{
			ResizeToFit(m_RequestIcon.gameObject, cellSize);
		}
	}

	/// <summary>
	/// Scales the object so that what it shows fits in the cell size, keeping its proportions.
	/// </summary>
	protected void ResizeToFit(GameObject item, Vector2 cellSize)
	{
		Renderer itemRenderer = item.GetComponentInChildren<Renderer>();
		if (itemRenderer == null)
		{
			return;
		}
		Vector3 size = itemRenderer.bounds.size;
		if (size.x > 0.0f && size.y > 0.0f)
		{
			item.transform.localScale *= Mathf.Min(cellSize.x / size.x, cellSize.y / size.y);
		}
	}

	/// <summary>
	/// Shows the static check mark of an accomplished request.
	/// </summary>
	protected virtual void ActivateCompletion(bool isAccomplished)
	{
		if (m_Checkmark != null)
		{
			m_Checkmark.SetActive(isAccomplished);
		}
	}
	#endregion
}
