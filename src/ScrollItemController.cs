using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A row of items that scrolls along one axis. Each item keeps the reference position along the axis that it had at the
/// start, and stands at that position less the scroll position; the item whose reference position is nearest the scroll
/// position is the selected one. The scroll behaviour moves the scroll position each frame (momentum, scrolling to an
/// item), and observers are told of the scroll touches, of the selected item changing (ItemSelected), of an item
/// snapping into place (ItemSnapped), and of the touches on its item containers (with the container). The items are
/// the scene's, or, for a scroll list given as ScrollData, copies of the item container template that
/// ResetScrollController lays out m_ItemSpacing apart, one for each item of the list, showing it. The items scroll
/// with momentum and snap into place at m_SnapSpeed.
/// </summary>
public class ScrollItemController : Subject, IObserver
{
	#region Types
	public enum eScrollEvent
	{
		ItemSelected,
		ItemSnapped
	}
	#endregion

	#region Fields
	public bool m_IsVertical;
	public float m_ItemSpacing = 120.0f;
	public float m_ScrollVelocity = 2000.0f;
	public Transform m_BeginClippingPoint;
	public Transform m_EndClippingPoint;

	/// <summary>
	/// The speed at which the items snap into place.
	/// </summary>
	public float m_SnapSpeed = 1000.0f;

	[SerializeField]
	protected ItemContainer m_ItemContainerTemplate;
	[SerializeField]
	protected DraggableItemContainerManager m_ItemContainersManager;

	private List<GameObject> m_ItemContainers = new List<GameObject>();
	private List<float> m_ReferencePositions = new List<float>();
	private List<int> m_ScrollItemReferenceIndex = new List<int>();
	private float m_ScrollPosition;
	private int m_LastSelectedIndex = -1;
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
	/// The scroll list that the items show.
	/// </summary>
	public ScrollData ScrollData { get; set; }

	/// <summary>
	/// Whether scrolling ends on an item.
	/// </summary>
	public bool SnapItems { get; set; } = true;

	/// <summary>
	/// Whether the behaviour is moving the items by itself (momentum or scrolling to an item).
	/// </summary>
	public bool IsScrolling { get; set; }

	/// <summary>
	/// Whether the touch under way has scrolled the items.
	/// </summary>
	public bool IsItemControllerMoved { get; set; }

	public bool IsScrollingMomentum
	{
		get { return ScrollBehaviour != null && ScrollBehaviour.IsMomentum; }
	}

	/// <summary>
	/// The speed of a scroll to an item.
	/// </summary>
	public float ScrollVelocity
	{
		get { return m_ScrollVelocity; }
	}

	public Transform BeginClippingPoint
	{
		get { return m_BeginClippingPoint; }
	}

	public Transform EndClippingPoint
	{
		get { return m_EndClippingPoint; }
	}

	/// <summary>
	/// Whether the items reach farther than the shown part (between the clipping points; without them, whether
	/// there is more than one item).
	/// </summary>
	public bool IsScrollable
	{
		get
		{
			if (m_ReferencePositions.Count < 2)
			{
				return false;
			}
			if (m_BeginClippingPoint == null || m_EndClippingPoint == null)
			{
				return true;
			}
			Vector3 shown = m_EndClippingPoint.position - m_BeginClippingPoint.position;
			return m_ReferencePositions.Max() - m_ReferencePositions.Min() > Mathf.Abs(m_IsVertical ? shown.y : shown.x);
		}
	}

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
			for (int i = 0; i < m_ItemContainers.Count && i < m_ReferencePositions.Count; i++)
			{
				if (m_ItemContainers[i] == null)
				{
					continue;
				}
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
			if (m_ScrollItemReferenceIndex.Count > 0 && SelectedIndex != m_LastSelectedIndex)
			{
				m_LastSelectedIndex = SelectedIndex;
				NotifyObservers(eScrollEvent.ItemSelected);
			}
		}
	}

	/// <summary>
	/// Whether the items scroll up and down.
	/// </summary>
	public bool IsVertical
	{
		get { return m_IsVertical; }
	}
	#endregion

	#region MonoBehaviour Messages
	/// <summary>
	/// The items scroll with momentum and snap into place.
	/// </summary>
	protected virtual void Awake()
	{
		ScrollBehaviour = new CustomMomentumScrollBehaviour(this) { SnapSpeed = m_SnapSpeed };
	}

	protected virtual void Start()
	{
		if (m_ReferencePositions.Count == 0)
		{
			foreach (GameObject item in m_ItemContainers)
			{
				ItemContainer itemContainer = item.GetComponent<ItemContainer>();
				if (itemContainer != null)
				{
					itemContainer.RegisterObserver(this);
				}
			}
			ResetReferencePositions();
		}
	}

	protected virtual void Update()
	{
		if (ScrollBehaviour != null)
		{
			ScrollBehaviour.UpdateScroll();
		}
	}
	#endregion

	#region IObserver
	/// <summary>
	/// Passes the touches on its item containers on to its own observers.
	/// </summary>
	public void OnNotify(ISubject subject, object args)
	{
		if (subject is ItemContainer)
		{
			NotifyObservers(subject);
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

	/// <summary>
	/// Lays the item containers out anew for the scroll list: one for each of its items, in order.
	/// </summary>
	public void ResetScrollController()
	{
		foreach (GameObject item in m_ItemContainers)
		{
			ItemContainer itemContainer = item != null ? item.GetComponent<ItemContainer>() : null;
			if (itemContainer != null && itemContainer.Item != null && itemContainer.ScrollDataItem != null)
			{
				itemContainer.Item.transform.parent = itemContainer.ScrollDataItem.transform;
				itemContainer.Item.SetActive(false);
			}
			Destroy(item);
		}
		m_ItemContainers.Clear();

		if (ScrollData != null && m_ItemContainerTemplate != null)
		{
			for (int i = 0; i < ScrollData.m_ComponentList.Count; i++)
			{
				ItemContainer itemContainer = (ItemContainer)Instantiate(m_ItemContainerTemplate);
				itemContainer.transform.parent = transform;
				itemContainer.transform.localPosition = m_IsVertical ? new Vector3(0f, -i * m_ItemSpacing, 0f) : new Vector3(i * m_ItemSpacing, 0f, 0f);
				itemContainer.gameObject.SetActive(true);
				itemContainer.Init(this, ScrollData.m_ComponentList[i]);
				DraggableItemContainer draggableItemContainer = itemContainer as DraggableItemContainer;
				if (draggableItemContainer != null)
				{
					draggableItemContainer.ItemContainersManager = m_ItemContainersManager;
				}
				itemContainer.RegisterObserver(this);
				m_ItemContainers.Add(itemContainer.gameObject);
			}
		}
		ResetReferencePositions();
	}

	/// <summary>
	/// Puts the other container in the place of the container, in the list and on the axis.
	/// </summary>
	public void ReplaceItemContainer(GameObject itemContainer, GameObject newItemContainer)
	{
		int index = m_ItemContainers.IndexOf(itemContainer);
		if (index >= 0)
		{
			m_ItemContainers[index] = newItemContainer;
			newItemContainer.GetComponent<ItemContainer>().RegisterObserver(this);
		}
	}

	/// <summary>
	/// Scrolls to the item container of the index at the speed (units per second); snapItem tells the observers that
	/// the item snapped once it is there.
	/// </summary>
	public void ScrollTo(float speed, int itemIndex, bool snapItem, bool flag2 = false)
	{
		if (itemIndex < 0 || itemIndex >= m_ReferencePositions.Count)
		{
			return;
		}
		if (ScrollBehaviour != null)
		{
			ScrollBehaviour.ScrollTo(speed, itemIndex, snapItem, flag2);
		}
		else
		{
			SnapToItem(itemIndex);
		}
	}

	/// <summary>
	/// Scrolls to the first item of the scroll list of the ID.
	/// </summary>
	public void ScrollTo(float speed, string itemId, bool snapItem, bool flag2 = false)
	{
		ScrollTo(speed, ScrollData != null ? ScrollData.GetIndex(itemId) : -1, snapItem, flag2);
	}

	/// <summary>
	/// Scrolls to the selected item and snaps it.
	/// </summary>
	public void ScrollToNearest()
	{
		if (m_ScrollItemReferenceIndex.Count > 0)
		{
			ScrollTo(m_ScrollVelocity, m_ScrollItemReferenceIndex[SelectedIndex], true);
		}
	}

	/// <summary>
	/// Puts the item of the index at the origin at once.
	/// </summary>
	public void SnapToItem(int itemIndex)
	{
		if (itemIndex >= 0 && itemIndex < m_ReferencePositions.Count)
		{
			ScrollPosition = GetReferencePosition(itemIndex);
		}
	}

	/// <summary>
	/// The scroll list's item that the selected container shows; null when it shows none.
	/// </summary>
	public ScrollDataItem GetSelectedComponent()
	{
		if (m_ScrollItemReferenceIndex.Count == 0)
		{
			return null;
		}
		GameObject selected = m_ItemContainers[m_ScrollItemReferenceIndex[SelectedIndex]];
		ItemContainer itemContainer = selected != null ? selected.GetComponent<ItemContainer>() : null;
		return itemContainer != null ? itemContainer.ScrollDataItem : null;
	}

	/// <summary>
	/// The index in the scroll list of the selected item.
	/// </summary>
	public int GetSelectedComponentIndex()
	{
		return ScrollData != null ? ScrollData.m_ComponentList.IndexOf(GetSelectedComponent()) : -1;
	}

	/// <summary>
	/// The index of the container that shows the scroll list's item, or -1.
	/// </summary>
	public int GetItemIndexByScrollDataItem(ScrollDataItem dataItem)
	{
		return m_ItemContainers.FindIndex(item => item != null && item.GetComponent<ItemContainer>() != null && item.GetComponent<ItemContainer>().ScrollDataItem == dataItem);
	}
	#endregion

	#region Private Methods
	private void ResetReferencePositions()
	{
		m_ReferencePositions.Clear();
		m_ScrollItemReferenceIndex.Clear();
		foreach (GameObject item in m_ItemContainers)
		{
			m_ReferencePositions.Add(m_IsVertical ? item.transform.localPosition.y : item.transform.localPosition.x);
		}
		m_ScrollItemReferenceIndex.AddRange(Enumerable.Range(0, m_ItemContainers.Count).OrderBy(GetReferencePosition));
		m_LastSelectedIndex = -1;
		ScrollPosition = 0f;
	}
	#endregion
}
