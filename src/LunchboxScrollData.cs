/*
 * Builds the tray list from child ScrollDataItems. Items that are inactive, locked achievements or
 * hidden are destroyed rather than listed, and the rest are sorted by the base sort.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lunchbox scroll data.
/// NOTE: This is the lunchbox customization scroll data used in the second lunchbox state, the second part of the process!!!
/// It does not show locked items nor display "active item" pop ups at the end of the whole process
/// </summary>

public class LunchboxScrollData : LockedScrollData
{
	[SerializeField]
	private bool m_HideTrayOnSingleItem = true;
	
	public bool HideTrayOnSingleItem 
	{
		get
		{
			return m_HideTrayOnSingleItem;
		}
	}

	public override void FeedComponentList()
	{
		// Clearing the list is the first step
		m_ComponentList.Clear();
		// The children are copied into a list first, so destroying them does not disturb the loop.
		List<ScrollDataItem> children = new List<ScrollDataItem>(GetComponentsInChildren<ScrollDataItem>());
		int count = children.Count;
		for(int i = 0; i < count; ++i)
		{
			/// The check for inactive is for removing the items in the first lunchbox customization view, not in the last view of the process or the second lunchbox
			bool isInactive = !ActiveItemManager.IsInstanceNull && ActiveItemManager.Instance.IsInactive(children[i].m_ItemId);
			bool isComplete = RewardManager.IsAchievementComplete(children[i].m_ItemId);
			bool isAchievement = RewardManager.IsAchievement(children[i].m_ItemId);
			bool isDefault = RewardManager.IsDefaultItem(children[i].m_ItemId);
			// An item is locked only if it is an achievement that is neither default nor complete;
			// a non-achievement is never locked here.
			bool isLocked = (isAchievement && !isDefault && !isComplete);

			/// It will show the default item, the one that's locked and behind the gift pop up and the unlocked items
			if(isInactive || isLocked || HiddenItems.Contains(children[i].m_ItemId))
			{
				// destroy the child if it was a locked achievement
				if (null != children[i].m_ToBeDisplayed)
				{
					// The displayed object is destroyed along with the item's own game object.
					Object.Destroy(children[i].m_ToBeDisplayed);
				}
				Object.Destroy(children[i].gameObject);
			}
			else
			{
				m_ComponentList.Add(children[i]);
			}
		}
		
		// Sorting the list is the second part
		base.SortComponentList();
	}
}
