using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A row of items that scrolls along one axis. Each item keeps the reference position along the axis that it had at the
/// start, and stands at that position less the scroll position; the item whose reference position is nearest the scroll
/// position is the selected one. The scroll behaviour moves the scroll position each frame (momentum, scrolling to an
/// item), and observers are told of the scroll touches.
/// </summary>
public class ScrollItemController : Subject
{
	#region Fields
	public bool m_IsVertical;

	private List<GameObject> m_ItemContainers = new List<GameObject>();
	private List<float> m_ReferencePositions = new List<float>();
	private List<int> m_ScrollItemReferenceIndex = new List<int>();
	private float m_ScrollPosition;
	#endregion

	#region Properties
	/// <summary>
	/// The items, children of this object.
	/// </summary>
	public List<GameObject> ItemContainers
	{
		get { return m_ItemContainers; }
	}

	/// <summary>
	/// The item indices in the order of their reference positions along the axis.
	/// </summary>
	public List<int> ScrollItemReferenceIndex
	{
		get { return m_ScrollItemReferenceIndex; }
	}

	public MomentumScrollBehaviour ScrollBehaviour { get; set; }

	/// <summary>
	/// Whether scrolling ends on an item.
	/// </summary>
	public bool SnapItems { get; set; } = true;

	/// <summary>
	/// Whether the behaviour is moving the items by itself (momentum or scrolling to an item).
	/// </summary>
	public bool IsScrolling { get; set; }

	/// <summary>
	/// The place, in the order of ScrollItemReferenceIndex, of the item nearest the scroll position.
	/// </summary>
	public int SelectedIndex
	{
		get
		{
			int selected = 0;
			for (int i = 1; i < m_ScrollItemReferenceIndex.Count; i++)
			{
				if (Mathf.Abs(GetReferencePosition(m_ScrollItemReferenceIndex[i]) - m_ScrollPosition) < Mathf.Abs(GetReferencePosition(m_ScrollItemReferenceIndex[selected]) - m_ScrollPosition))
				{
					selected = i;
				}
			}
			return selected;
		}
	}

	/// <summary>
	/// The distance scrolled along the axis, kept between the first and the last reference positions; setting it moves
	/// the items.
	/// </summary>
	public float ScrollPosition
	{
		get { return m_ScrollPosition; }
		set
		{
			m_ScrollPosition = m_ReferencePositions.Count == 0 ? value : Mathf.Clamp(value, m_ReferencePositions.Min(), m_ReferencePositions.Max());
			for (int i = 0; i < m_ItemContainers.Count; i++)
			{
				Vector3 position = m_ItemContainers[i].transform.localPosition;
				if (m_IsVertical)
				{
					position.y = m_ReferencePositions[i] - m_ScrollPosition;
				}
				else
				{
					position.x = m_ReferencePositions[i] - m_ScrollPosition;
				}
				m_ItemContainers[i].transform.localPosition = position;
			}
		}
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		foreach (GameObject item in m_ItemContainers)
		{
			m_ReferencePositions.Add(m_IsVertical ? item.transform.localPosition.y : item.transform.localPosition.x);
		}
		m_ScrollItemReferenceIndex.AddRange(Enumerable.Range(0, m_ItemContainers.Count).OrderBy(GetReferencePosition));
		ScrollPosition = 0f;
	}

	protected virtual void Update()
	{
		if (ScrollBehaviour != null)
		{
			ScrollBehaviour.UpdateScroll();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The scroll position at which the item stands at this object's origin.
	/// </summary>
	public float GetReferencePosition(int itemIndex)
	{
		return m_ReferencePositions[itemIndex];
	}
	#endregion
}
