using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scroll list some of whose items are kept out of it: those of the hidden IDs.
/// </summary>
public class LockedScrollData : ScrollData
{
	#region Fields
	[SerializeField]
	private List<string> m_HiddenItems = new List<string>();
	#endregion

	#region Properties
	/// <summary>
	/// The IDs of the items that the list leaves out.
	/// </summary>
	public List<string> HiddenItems
	{
		get { return m_HiddenItems; }
	}
	#endregion

	#region Public Methods
	public override void FeedComponentList()
	{
		base.FeedComponentList();
		m_ComponentList.RemoveAll(item => m_HiddenItems.Contains(item.m_ItemId));
	}
	#endregion
}
