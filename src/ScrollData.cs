using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items of a scroll list: the ScrollDataItems among this object's children, gathered once when the object
/// wakes (or anew on request) and sorted by their names.
/// </summary>
public class ScrollData : MonoBehaviour
{
	#region Fields
	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();

	private bool m_IsInitialized;
	#endregion

	#region Properties
	public List<ScrollDataItem> ComponentList
	{
		get { return m_ComponentList; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		Initialization(false);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Gathers the list, once, or anew when forced.
	/// </summary>
	public void Initialization(bool force)
	{
		if (force || !m_IsInitialized)
		{
			m_IsInitialized = true;
			FeedComponentList();
		}
	}

	/// <summary>
	/// Fills the list with the items among the children, then sorts it.
	/// </summary>
	public virtual void FeedComponentList()
	{
		m_ComponentList.Clear();
		m_ComponentList.AddRange(GetComponentsInChildren<ScrollDataItem>());
		SortComponentList();
	}

	/// <summary>
	/// The place in the list of the item of the ID, or -1.
	/// </summary>
	public int GetIndex(string itemId)
	{
		return m_ComponentList.FindIndex(item => item.m_ItemId == itemId);
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Sorts the list by the items' names, the order the editor shows them in.
	/// </summary>
	protected virtual void SortComponentList()
	{
		m_ComponentList.Sort((first, second) => string.CompareOrdinal(first.name, second.name));
	}
	#endregion
}
