using UnityEngine;

/// <summary>
/// Shows what a container (a bowl or one of its sub containers) holds: its level, through its Volume, and its tint.
/// Subclasses (mixtures) show it their own way.
/// </summary>
public class BowlContent : Subject
{
	#region Fields
	[SerializeField]
	protected Volume m_Volume;

	/// <summary>
	/// The level of the content when the bowl is full.
	/// </summary>
	[SerializeField]
	protected float m_RatioMultiplier = 1.0f;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the content at the share of the bowl it fills, with its tint.
	/// </summary>
	public virtual void UpdateContent(float fillRatio, Color tint)
	{
		if (m_Volume != null)
		{
			m_Volume.SetLevel(Mathf.Clamp01(fillRatio * m_RatioMultiplier));
			m_Volume.SetTint(tint);
		}
	}

	/// <summary>
	/// The bottom of the container, where what is poured in lands.
	/// </summary>
	public virtual Vector3 GetBottomPosition()
	{
		return m_Volume != null && m_Volume.m_Empty != null ? m_Volume.m_Empty.position : transform.position;
	}

	/// <summary>
	/// The width of the container at its narrowest.
	/// </summary>
	public virtual float GetBowlMinWidth()
	{
		Renderer renderer = GetComponentInChildren<Renderer>();
		return renderer != null ? renderer.bounds.size.x : 0f;
	}

	/// <summary>
	/// Shows the content from the shares of the bowl that its liquids and its solids fill, with its tint (mixtures show
	/// the two apart); here the two make one level.
	/// </summary>
	public virtual void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color averageTint)
	{
		UpdateContent(liquidRatio + solidRatio, averageTint);
	}
	#endregion
}
