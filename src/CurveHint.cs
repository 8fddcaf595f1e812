using UnityEngine;

/// <summary>
/// A hint that shows a hand moving along a curve, from where an item is taken to where it goes, over the animation's
/// duration; the hand is hidden between hints.
/// </summary>
public class CurveHint : HintAnimation
{
	#region Fields
	[SerializeField]
	private CubicBezierCurve m_Curve;
	[SerializeField]
	private Transform m_Hand;
	#endregion

	#region MonoBehaviour Messages
	protected override void Update()
	{
		base.Update();
		if (m_AreItemsShown && !PauseManager.Instance.IsPaused)
		{
			Vector3 position = m_Curve.PositionOnBezier(Mathf.Clamp01(m_Timer / m_AnimationDuration));
			m_Hand.position = new Vector3(position.x, position.y, m_Hand.position.z);
		}
	}
	#endregion

	#region Protected Methods
	protected override void ShowItems()
	{
		base.ShowItems();
		m_Hand.gameObject.SetActive(true);
	}

	protected override void HideItems()
	{
		base.HideItems();
		m_Hand.gameObject.SetActive(false);
	}
	#endregion
}
