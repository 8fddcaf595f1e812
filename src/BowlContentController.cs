using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the content of a bowl in its sub containers (one BowlContent each, as muffin cups): the content goes to the
/// current sub container, which the bowl moves on as it fills them one after the other.
/// </summary>
public class BowlContentController : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected List<BowlContent> m_BowlContents = new List<BowlContent>();

	private int m_SubContainerIndex;
	#endregion

	#region Properties
	/// <summary>
	/// The index of the sub container being filled, kept within the sub containers.
	/// </summary>
	public int SubContainerIndex
	{
		get { return m_SubContainerIndex; }
		set { m_SubContainerIndex = Mathf.Clamp(value, 0, Mathf.Max(0, m_BowlContents.Count - 1)); }
	}

	/// <summary>
	/// The sub container being filled; null for a bowl that shows no content.
	/// </summary>
	public BowlContent CurrentBowlContent
	{
		get { return m_SubContainerIndex < m_BowlContents.Count ? m_BowlContents[m_SubContainerIndex] : null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the content in the current sub container.
	/// </summary>
	public virtual void UpdateContent(float fillRatio, Color tint)
	{
		if (CurrentBowlContent != null)
		{
			CurrentBowlContent.UpdateContent(fillRatio, tint);
		}
	}

	public Vector3 GetBottomPosition()
	{
		return CurrentBowlContent != null ? CurrentBowlContent.GetBottomPosition() : transform.position;
	}
	#endregion
}
