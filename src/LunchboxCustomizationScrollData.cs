/*
 * Builds the customisation tray list with the base LockedScrollData rules. It then replaces each
 * locked item's display with a gift box tinted from a cycling colour set. Finally it sorts so
 * unlocked items come first, ordered by name, and locked items last. The gift prefab is loaded
 * once and cached.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Lunchbox customization scroll data.
/// NOTE: This is the lunchbox customization scroll data used in the first lunchbox state, the first part of the process!!!
/// It shows locked items but does not show "active item" pop ups since these will be shown in the following states
/// </summary>
public class LunchboxCustomizationScrollData : LockedScrollData
{
	private const string DEFAULT_KEY = "Default";
	private const string GIFT_BOX_PREFAB_PATH = "Prefabs/GameScene/Tray/ScrollDataItem/GiftBoxContainer";
	
	[SerializeField]
	private bool m_HideTrayOnSingleItem = true;
	private UnityEngine.Object m_LoadedGiftPrefab = null;
	
	public bool HideTrayOnSingleItem 
	{
		get
		{
			return m_HideTrayOnSingleItem;
		}
	}
	
	/// <summary>
	/// The prefab is loaded from Resources on first access and then reused for every gift box.
	/// </summary>
	public UnityEngine.Object LoadedGiftPrefab
	{
		get
		{
			if(null == m_LoadedGiftPrefab)
			{
				m_LoadedGiftPrefab = Resources.Load(GIFT_BOX_PREFAB_PATH);
			}
			return m_LoadedGiftPrefab;
		}
	}
	
	public override void FeedComponentList()
	{
		base.FeedComponentList();
		
		int giftNumberIndex = 1;
		// The list is walked from the end, so gift colour numbering starts with the last item.
		for(int i = m_ComponentList.Count - 1; i >= 0; --i)
		{
			string itemId = m_ComponentList[i].m_ItemId;
			bool isComplete = RewardManager.IsAchievementComplete(itemId);
			bool isDefault = RewardManager.IsDefaultItem(itemId);
			
			// Here an item counts as locked when it is neither default nor complete and has
			// something displayed.
			if(!isDefault && !isComplete && m_ComponentList[i].m_ToBeDisplayed != null && !m_ComponentList[i].m_ToBeDisplayed.Equals(LoadedGiftPrefab.name)) // Locked
			{
				// destroy the item that's in parent class (currently static as m_ToBeDisplayed), and insert a gift box
				Destroy(m_ComponentList[i].m_ToBeDisplayed);
				GameObject giftBox = (GameObject)Instantiate(LoadedGiftPrefab);
				// Instantiate appends "(Clone)", so the name is reset to the prefab's name.
				giftBox.name = LoadedGiftPrefab.name;
				// The gift box becomes a child of the item at its local origin and takes over as
				// its displayed object.
				giftBox.transform.parent = m_ComponentList[i].transform;
				giftBox.transform.localPosition = Vector3.zero;
				m_ComponentList[i].m_ToBeDisplayed = giftBox;
				
				HKGiftBox giftBoxScript = giftBox.GetComponent<HKGiftBox>();
				// Colour sets are keyed "GiftBoxCard" plus the index, each a Hashtable with "Box",
				// "Bow" and "Lines" colours.
				Hashtable setGiftColor = GiftSetter.GIFT_BOX_COLORS["GiftBoxCard" + giftNumberIndex] as Hashtable;
				GiftSetter.ApplyColor(giftBoxScript.m_BowAnchor, (Color)setGiftColor["Bow"]);
				GiftSetter.ApplyColor(giftBoxScript.m_BoxAnchor, (Color)setGiftColor["Box"]);
				GiftSetter.ApplyColor(giftBoxScript.m_Line1, (Color)setGiftColor["Lines"]);
				GiftSetter.ApplyColor(giftBoxScript.m_Line2, (Color)setGiftColor["Lines"]);
				
				giftNumberIndex++;
				// The index wraps back to 1, never 0. For example, with 3 colour sets it goes 1,
				// 2, 3, then 4 % 4 = 0, which is reset to 1.
				giftNumberIndex %= GiftSetter.GIFT_BOX_COLORS.Count + 1;
				if(giftNumberIndex == 0)
				{
					giftNumberIndex = 1;
				}
			}
		}
		
		// This calls this class's override, so locked items end up last after the gifts are added.
		SortComponentList();
	}
	
	/// <summary>
	/// Sorts the component list and moves all locked rewards to the end of the component list
	/// </summary>
	protected override void SortComponentList()
	{
		// Default component sort is so that all items are sorted accoring to gui depth settings
		base.SortComponentList();
		
		// unlocked component sorted by ID
		m_ComponentList.Sort(CompareItemsByItemId);
	}
	
	/// <summary>
	/// Compares the items by item identifier.
	/// Locks will be sorted to the back of the list and the rest will be compared by ID
	/// </summary>
	/// <returns>The comparison by item identifier.</returns>
	/// <param name="scrollDataItem1">Scroll data item1.</param>
	/// <param name="scrollDataItem2">Scroll data item2.</param>
	protected virtual int CompareItemsByItemId(ScrollDataItem scrollDataItem1, ScrollDataItem scrollDataItem2)
	{
		// If either item is null, the comparison returns 0 and the pair is treated as equal.
		int result = 0;

		if(scrollDataItem1 != null && scrollDataItem2 != null)
		{
			string itemId1 = scrollDataItem1.m_ItemId;
			string itemId2 = scrollDataItem2.m_ItemId;
			
			// Here locked means neither complete nor default, whether or not the item is an
			// achievement.
			bool item1IsLocked = !(RewardManager.IsAchievementComplete(itemId1) || RewardManager.IsDefaultItem(itemId1));
			bool item2IsLocked = !(RewardManager.IsAchievementComplete(itemId2) || RewardManager.IsDefaultItem(itemId2));

			if(!item1IsLocked && !item2IsLocked)
			{
				// Unlocked items are ordered by their GameObject name, not by m_ItemId.
				result = scrollDataItem1.name.CompareTo(scrollDataItem2.name);
			}
			else if(!item1IsLocked && item2IsLocked)
			{
				result = -1;
			}
			else if(item1IsLocked && !item2IsLocked)
			{
				result = 1;
			}
			else
			{
				// Two locked items compare equal, and List.Sort is not stable, so their relative
				// order is not kept.
				result = 0;
			}
		}
		
		return result;
	}
}
