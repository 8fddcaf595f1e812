/*
 * Reads one ScrollData element of recipe data into read-only settings for one tray scroll list.
 * The constructor calls LoadScrollData, which reads the element's attributes first and then its
 * ScrollItem children. Each loader is virtual, so a subclass can read more tags. An attribute that
 * is absent leaves its field initialiser in place, so a bare element gives the fallback prefab
 * names, spacing 120, centered items and no clear item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class BakingStepScrollData
{
	/// <summary>
	/// Fallback prefab names used when the element has no scrollDataPrefab, itemPrefab or
	/// clearItemPrefab attribute.
	/// </summary>
	protected const string DEFAULT_SCROLLDATA_PREFAB_PATH_SUFFIX = "DefaultScrollData";
	protected const string DEFAULT_SCROLLITEM_PREFAB_SUFFIX = "DefaultScrollDataItem";
	protected const string DEFAULT_CLEAR_SCROLLITEM_PREFAB_SUFFIX = "DefaultClear";
	// Data tags
	protected const string NAME_ATTRIBUTE_TAG = "name";
	protected const string SPECIAL_ATTRIBUTE_TAG = "special";
	protected const string USE_CLEAR_ITEM_TAG = "useClearItem";
	protected const string CLEAR_ITEM_PREFAB_TAG = "clearItemPrefab";
	protected const string ITEM_PREFAB_TAG = "itemPrefab";
	protected const string SCROLL_DATA_PREFAB_TAG = "scrollDataPrefab";
	protected const string SPRITE_ATLAS_ATTRIBUTE_TAG = "spriteAtlas";
	protected const string SPACING_BETWEEN_ITEMS_TAG = "spacing";
	protected const string CENTERED_TRAY_ITEMS_TAG = "centered";
	protected const string HIGHLIGHT_ATTRIBUTE_TAG = "highlightSelected";
	protected const string LOAD_FROM_ITEMS_ADDED_IN_STEP_TAG = "loadFromItemsAddedInStep";
	/// <summary>
	/// Child element name; each such child that carries a name attribute adds one entry to m_Items.
	/// </summary>
	protected const string ELEMENT_SCROLLITEM = "ScrollItem";

	// Global scroll data attributes
	protected bool m_UseClearItem = false;
	protected bool m_HighlightSelectedItem = false;
	/// <summary>
	/// Stays empty when the element has no name attribute; BakingTrayData uses this value as its
	/// dictionary key.
	/// </summary>
	protected string m_ID = string.Empty;
	protected string m_ClearItemPrefab = DEFAULT_CLEAR_SCROLLITEM_PREFAB_SUFFIX;
	protected string m_ScrollItemPrefab = DEFAULT_SCROLLITEM_PREFAB_SUFFIX;
	protected string m_ScrollDataPrefab = DEFAULT_SCROLLDATA_PREFAB_PATH_SUFFIX;
	protected string m_IconAtlasPath = string.Empty;

	// Data
	protected float m_Spacing = 120;    // Spacing between items
	protected bool m_CenteredTrayItems = true;
	/// <summary>
	/// Filled in the order the ScrollItem children come back; a repeated id is kept as a separate
	/// entry.
	/// </summary>
	protected List<sScrollItem> m_Items = new List< sScrollItem >();
	/// <summary>
	/// Empty unless loadFromItemsAddedInStep is present, in which case the attribute text is kept
	/// unchanged.
	/// </summary>
	protected string m_LoadScrollDataFromItemsAddedInStep = string.Empty;

	/// <summary>
	/// List of all the scroll items
	/// </summary>
	public struct sScrollItem
	{
		public string m_ItemId;

		public sScrollItem(string itemId)
		{
			m_ItemId = itemId;
		}
	}


	// Property ===============================================================
	public string ID
	{
		get { return m_ID; }
	}

	public string ClearItemPrefab
	{
		get { return m_ClearItemPrefab; }
	}

	public bool UseClearItem
	{
		get { return m_UseClearItem; }
	}

	public string ScrollItemPrefab
	{
		get { return m_ScrollItemPrefab; }
	}

	public string ScrollDataPrefab
    {
		get { return m_ScrollDataPrefab; }
    }

	/// <summary>
	/// Returns the live list, not a copy, so a caller that changes it changes this data.
	/// </summary>
	public List< sScrollItem > ScrollItems
	{
		get { return m_Items; }
	}
	public string IconAtlasPath
	{
		get { return m_IconAtlasPath; }
	}

	public float Spacing
	{
		get { return m_Spacing; }
	}

	public bool HightlightSelectedItem
	{
		get { return m_HighlightSelectedItem; }
	}

	public string LoadScrollDataFromItemsAddedInStep
	{
		get { return m_LoadScrollDataFromItemsAddedInStep; }
	}

	public bool CenteredTrayItems
	{
		get { return m_CenteredTrayItems; }
	}


	// Constructors ===========================================================

	public BakingStepScrollData(SecurityElement scrollDataElement)
	{
		LoadScrollData(scrollDataElement);
	}

	protected virtual void LoadScrollData(SecurityElement scrollDataElement)
	{
		// A null element leaves every field at its initial value and the item list empty.
		if (scrollDataElement != null)
		{
			LoadScrollAttributes(scrollDataElement);
			LoadScrollItems(scrollDataElement.GetElementsByTagName(ELEMENT_SCROLLITEM));
		}
	}

	protected virtual void LoadScrollAttributes(SecurityElement scrollDataElement)
	{
		// Each attribute is optional and read on its own, so a missing key keeps the value set by
		// the field initialiser.
		if (scrollDataElement != null && scrollDataElement.Attributes != null)
		{
			if (scrollDataElement.Attributes.ContainsKey(NAME_ATTRIBUTE_TAG))
			{
				m_ID = (string)scrollDataElement.Attributes[NAME_ATTRIBUTE_TAG];
			}
			if (scrollDataElement.Attributes.ContainsKey(USE_CLEAR_ITEM_TAG))
			{
				// bool.Parse accepts only true or false, ignoring case and surrounding whitespace.
				// Any other text throws FormatException out of the constructor.
				m_UseClearItem = bool.Parse((string)scrollDataElement.Attributes[USE_CLEAR_ITEM_TAG]);
			}
			if (scrollDataElement.Attributes.ContainsKey(CLEAR_ITEM_PREFAB_TAG))
			{
				m_ClearItemPrefab = (string)scrollDataElement.Attributes[CLEAR_ITEM_PREFAB_TAG];
			}
			if (scrollDataElement.Attributes.ContainsKey(ITEM_PREFAB_TAG))
			{
				m_ScrollItemPrefab = (string)scrollDataElement.Attributes[ITEM_PREFAB_TAG];
			}
			if (scrollDataElement.Attributes.ContainsKey(SCROLL_DATA_PREFAB_TAG))
			{
				m_ScrollDataPrefab = (string)scrollDataElement.Attributes[SCROLL_DATA_PREFAB_TAG];
			}
			if (scrollDataElement.Attributes.ContainsKey(SPRITE_ATLAS_ATTRIBUTE_TAG))
			{
				m_IconAtlasPath = (string)scrollDataElement.Attributes[SPRITE_ATLAS_ATTRIBUTE_TAG];
			}
			if (scrollDataElement.Attributes.ContainsKey(SPACING_BETWEEN_ITEMS_TAG))
			{
				// float.Parse uses the current culture's number format, so how a value such as
				// 120.5 is read depends on the device's decimal separator.
				m_Spacing = float.Parse(scrollDataElement.Attribute(SPACING_BETWEEN_ITEMS_TAG));
			}
			if (scrollDataElement.Attributes.ContainsKey(CENTERED_TRAY_ITEMS_TAG))
			{
				m_CenteredTrayItems = bool.Parse(scrollDataElement.Attribute(CENTERED_TRAY_ITEMS_TAG));
			}
			if (scrollDataElement.Attributes.ContainsKey(HIGHLIGHT_ATTRIBUTE_TAG))
			{
				m_HighlightSelectedItem = bool.Parse(scrollDataElement.Attribute(HIGHLIGHT_ATTRIBUTE_TAG));
			}
			if (scrollDataElement.Attributes.ContainsKey(LOAD_FROM_ITEMS_ADDED_IN_STEP_TAG))
			{
				m_LoadScrollDataFromItemsAddedInStep = scrollDataElement.Attribute(LOAD_FROM_ITEMS_ADDED_IN_STEP_TAG);
			}
		}
	}

	protected virtual void LoadScrollItems(ArrayList scrollItemList)
	{
		if (scrollItemList != null)
		{
			// Each entry is cast to SecurityElement. A child without a name attribute is skipped
			// rather than added with an empty id.
			foreach (SecurityElement scrollItem in scrollItemList)
			{
				if (scrollItem.Attributes != null && scrollItem.Attributes.ContainsKey(NAME_ATTRIBUTE_TAG))
				{
					string itemId = (string)scrollItem.Attributes[NAME_ATTRIBUTE_TAG];
					sScrollItem newItem = new sScrollItem(itemId);
					m_Items.Add(newItem);
				}
			}
		}
	}
}
