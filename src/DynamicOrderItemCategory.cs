using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DynamicOrderItemCategory
{
	#region Fields
	private const string SPRITE_COLLECTION_RESOURCES_PATH = "SpriteCollections/Tray/Icons/";

	protected string m_IconPath;
	protected string m_Name;
	protected bool m_IsUnique;
	protected string m_Category;
	protected bool m_IsIconGreyScale;
	protected bool m_ForcedLevel1;
	protected List<DynamicOrderItem> m_Items = new List<DynamicOrderItem>();
	protected List<DynamicOrderItem> m_UsableItems = new List<DynamicOrderItem>();
	#endregion

	#region Constructor
	public DynamicOrderItemCategory(string iconPath, string name, bool isUnique, string category, List<string> ignoredItems, bool isIconGreyScale = false, bool forceLevel1 = false)
	{
		// Load sprites
		LandanoSpriteAtlasData spriteAtlas = Resources.Load(SPRITE_COLLECTION_RESOURCES_PATH + iconPath, typeof(LandanoSpriteAtlasData)) as LandanoSpriteAtlasData;
		if (spriteAtlas != null)
		{
			// Go through the items
			foreach(SpriteData spriteData in spriteAtlas.SpriteDataList)
			{
				string itemName = spriteData.name;

				// Skip over inactive and ignored items
				if (ActiveItemManager.Instance.IsInactive(itemName) || ignoredItems.Contains(itemName))
				{
					continue;
				}
				
				bool locked = !LockableItem.IsItemUnlocked(itemName);
				m_Items.Add(new DynamicOrderItem(itemName, locked));
			}
		}
		
		// Save the name
		m_IconPath = iconPath;
		m_Name = name;
		m_IsUnique = isUnique;
		m_Category = category;
		m_IsIconGreyScale = isIconGreyScale;
		m_ForcedLevel1 = forceLevel1;
	}
	#endregion
	
	#region Properties
	public string Name
	{
		get
		{
			return m_Name;
		}
	}
	
	public string IconPath
	{
		get
		{
			return m_IconPath;
		}
	}

	public bool IsUnique
	{
		get
		{
			return m_IsUnique;
		}
	}

	public int LockedItemCount
	{
		get
		{
			return m_Items.Where(dynamicOrderItem => dynamicOrderItem.IsItemLocked).Count();
		}
	}
	
	public int UnlockedItemCount
	{
		get
		{
			return m_Items.Where(dynamicOrderItem => !dynamicOrderItem.IsItemLocked).Count();
		}
	}

	public string Category
	{
		get
		{
			return m_Category;
		}
	}

	public bool IsGreyScale
	{
		get
		{
			return m_IsIconGreyScale;
		}
	}

	public bool ForcedLevel1
	{
		get
		{
			return m_ForcedLevel1;
		}
	}
	#endregion

	#region Public Method
	public void UpdateLockInfo()
	{
		// Update each of the cached items
		m_Items.ForEach(item => { item.UpdateLockedStatus(); });
	}
	
	public DynamicOrderItem GetRandomItem(bool lockedItem)
	{
		if (m_UsableItems.Count == 0)
		{
			m_UsableItems.AddRange(m_Items);
		}
		DynamicOrderItem item = null;
		
		// If we're requesting a locked item, make sure there is one
		if (lockedItem)
		{
			item = GetLockedItem();
		}
		
		// If we didn't request a locked item, or there are no locked items left, get an unlocked item
		if (item == null)
		{
			item = GetUnlockedItem();
		}
		
		m_UsableItems.Remove(item);
		return item;
	}
	
	public DynamicOrderItem GetLockedItem()
	{
		// Create a list of locked time
		List<DynamicOrderItem> possibleItems = m_UsableItems.Where(dynamicOrderItem => dynamicOrderItem.IsItemLocked).ToList();
		
		// Make sure there are locked items
		if (possibleItems.Count > 0)
		{
			// Pick a random locked item
			return possibleItems[Random.Range(0, possibleItems.Count)];
		}

		// Return no items
		return null;
	}
	
	public DynamicOrderItem GetUnlockedItem()
	{
		// Create a list of unlocked items
		List<DynamicOrderItem> possibleItems = m_UsableItems.Where(dynamicOrderItem => !dynamicOrderItem.IsItemLocked).ToList();
		
		// Make sure there are unlocked items
		if (possibleItems.Count > 0)
		{
			// Pick a random unlocked item
			return possibleItems[Random.Range(0, possibleItems.Count)];
		}
		
		// Return no items
		return null;
	}
	#endregion
}
