using UnityEngine;

/// <summary>
/// A hint that draws the move to make along a line: each time it shows, its item (a finger, an arrow ...) travels
/// from the line's start to its end over the animation's duration; between two showings it is hidden.
/// </summary>
public class LineHintAnimation : HintAnimation
{
	#region Fields
	[SerializeField]
	protected GameObject m_Item;
	[SerializeField]
	protected Transform m_LineStart;
	[SerializeField]
	protected Transform m_LineEnd;
	#endregion

	#region MonoBehaviour Messages
	protected override void Update()
	{
		base.Update();

		if (m_AreItemsShown)
		{
			m_Item.transform.position = Vector3.Lerp(m_LineStart.position, m_LineEnd.position, Mathf.Clamp01(m_Timer / m_AnimationDuration));
		}
	}
	#endregion

	#region Protected Methods
	protected override void ShowItems()
	{
		base.ShowItems();

		m_Item.transform.position = m_LineStart.position;
		m_Item.SetActive(true);
	}

	protected override void HideItems()
	{
		base.HideItems();

		m_Item.SetActive(false);
	}
	#endregion
}
