using UnityEngine;

/// <summary>
/// Shows which item of a tray is selected: the item's container swells and shrinks back, again and again, until the
/// hover goes away.
/// </summary>
public class ItemSelectedHover : MonoBehaviour
{
	#region Fields
	private const float HOVER_SCALE = 1.15f;
	private const float HOVER_TIME = 0.4f;

	private Vector3 m_InitialScale;
	private bool m_IsSwelling;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_InitialScale = transform.localScale;
	}

	protected virtual void Start()
	{
		BeginHover();
	}

	protected virtual void OnDestroy()
	{
		iTween.Stop(gameObject);
		transform.localScale = m_InitialScale;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts the hover anew from the item's own size.
	/// </summary>
	public void BeginHover()
	{
		iTween.Stop(gameObject);
		transform.localScale = m_InitialScale;
		m_IsSwelling = false;
		OnHoverStepEnded();
	}
	#endregion

	#region Private Methods
	private void OnHoverStepEnded()
	{
		m_IsSwelling = !m_IsSwelling;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", m_IsSwelling ? m_InitialScale * HOVER_SCALE : m_InitialScale, "time", HOVER_TIME, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnHoverStepEnded"));
	}
	#endregion
}
