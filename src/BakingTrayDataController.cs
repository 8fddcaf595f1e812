using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a step's tray from the step's tray data (BakingTrayData): for each of its scroll lists, a ScrollData made
/// from the list's prefab (Tray/ScrollData/&lt;scrollDataPrefab&gt;) holding one item (Tray/ScrollItem/&lt;itemPrefab&gt;) for
/// each of its items, in order, that shows the item's object (Tray/Items/&lt;item ID&gt;); a list may take its items from
/// those another step added. The scroll item controller shows the list of the chosen tab. The containers of the
/// items are highlighted (their BakingHighlightComponent) and pulsed (their BakingPulseHint) on demand.
/// </summary>
public class BakingTrayDataController : MonoBehaviour
{
	#region Fields
	private const string SCROLL_DATA_PATH = "Tray/ScrollData";
	private const string SCROLL_ITEM_PATH = "Tray/ScrollItem";
	private const string ITEM_PATH = "Tray/Items";

	private const string CLIPPING_PROPERTY = "_UseClipping";

	public ScrollItemController m_ScrollItemController;

	private List<ScrollData> m_ScrollDatas = new List<ScrollData>();
	private List<BakingStepScrollData> m_StepScrollDatas = new List<BakingStepScrollData>();
	private int m_CurrentIndex;
	#endregion

	#region Properties
	/// <summary>
	/// The scroll list of the chosen tab; null before the tray is filled.
	/// </summary>
	public ScrollData CurrentScrollData
	{
		get { return m_CurrentIndex < m_ScrollDatas.Count ? m_ScrollDatas[m_CurrentIndex] : null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Makes the scroll lists of the current step's tray data and shows the first.
	/// </summary>
	public void InitTrayData()
	{
		BakingTrayData trayData = RecipeManager.Instance.GetCurrentRecipeStep().BakingTrayData;
		if (trayData == null)
		{
			return;
		}
		foreach (BakingStepScrollData stepScrollData in trayData.ScrollDatas.Values)
		{
			ScrollData scrollData = RecipeAssetsLoader.LoadAssetItem<ScrollData>(stepScrollData.ScrollDataPrefab, SCROLL_DATA_PATH);
			if (scrollData == null)
			{
				scrollData = new GameObject(stepScrollData.ID).AddComponent<ScrollData>();
			}
			scrollData.transform.parent = transform;

			List<string> itemIds = GetItemIds(stepScrollData);
			for (int i = 0; i < itemIds.Count; i++)
			{
				ScrollDataItem dataItem = RecipeAssetsLoader.LoadAssetItem<ScrollDataItem>(stepScrollData.ScrollItemPrefab, SCROLL_ITEM_PATH);
				if (dataItem == null)
				{
					dataItem = new GameObject().AddComponent<DraggableScrollDataItem>();
				}
				dataItem.name = i.ToString("D3") + "_" + itemIds[i];
				dataItem.m_ItemId = itemIds[i];
				dataItem.transform.parent = scrollData.transform;
				Transform itemObject = RecipeAssetsLoader.LoadAssetItem<Transform>(itemIds[i], ITEM_PATH);
				if (itemObject != null)
				{
					itemObject.parent = dataItem.transform;
					itemObject.gameObject.SetActive(false);
					dataItem.m_ToBeDisplayed = itemObject.gameObject;
				}
			}
			scrollData.Initialization(true);
			m_ScrollDatas.Add(scrollData);
			m_StepScrollDatas.Add(stepScrollData);
		}
		SetScrollData(0);
	}

	/// <summary>
	/// Shows the scroll list of the tab.
	/// </summary>
	public void SetScrollData(int index)
	{
		if (index < 0 || index >= m_ScrollDatas.Count)
		{
			return;
		}
		m_CurrentIndex = index;
		m_ScrollItemController.m_ItemSpacing = m_StepScrollDatas[index].Spacing;
		m_ScrollItemController.ScrollData = m_ScrollDatas[index];
		m_ScrollItemController.ResetScrollController();
	}

	/// <summary>
	/// Highlights the containers of the item and no other, when the list highlights its selected item.
	/// </summary>
	public void HighlightItem(string itemID)
	{
		if (m_CurrentIndex >= m_StepScrollDatas.Count || !m_StepScrollDatas[m_CurrentIndex].HightlightSelectedItem)
		{
			return;
		}
		foreach (ItemContainer itemContainer in GetItemContainers())
		{
			BakingHighlightComponent highlight = itemContainer.GetComponentInChildren<BakingHighlightComponent>(true);
			if (highlight != null)
			{
				if (itemContainer.m_ItemId == itemID)
				{
					highlight.Highlight();
				}
				else
				{
					highlight.Unhighlight();
				}
			}
		}
	}

	/// <summary>
	/// Pulses the containers of the item, and stops the others' when stopOthers is set.
	/// </summary>
	public void PulseItem(string itemID, bool stopOthers)
	{
		foreach (ItemContainer itemContainer in GetItemContainers())
		{
			BakingPulseHint pulse = itemContainer.GetComponentInChildren<BakingPulseHint>();
			if (pulse == null)
			{
				continue;
			}
			if (itemContainer.m_ItemId == itemID)
			{
				pulse.StartPulsing(true);
			}
			else if (stopOthers)
			{
				pulse.StopPulsing(true);
			}
		}
	}

	/// <summary>
	/// Pulses one container picked at random.
	/// </summary>
	public void PulseRandomItem()
	{
		List<BakingPulseHint> pulses = new List<BakingPulseHint>();
		foreach (ItemContainer itemContainer in GetItemContainers())
		{
			BakingPulseHint pulse = itemContainer.GetComponentInChildren<BakingPulseHint>();
			if (pulse != null)
			{
				pulses.Add(pulse);
			}
		}
		if (pulses.Count > 0)
		{
			pulses[Random.Range(0, pulses.Count)].StartPulsing(false);
		}
	}

	/// <summary>
	/// Stops the containers' pulses as BakingPulseHint.StopPulsing says, for the item's object when one is given.
	/// </summary>
	public void StopPulsingItems(bool forceStop, bool tapInput, GameObject item)
	{
		foreach (ItemContainer itemContainer in GetItemContainers())
		{
			BakingPulseHint pulse = itemContainer.GetComponentInChildren<BakingPulseHint>();
			if (pulse != null)
			{
				pulse.StopPulsing(forceStop, tapInput, item);
			}
		}
	}

	/// <summary>
	/// Puts the item first in the shown list.
	/// </summary>
	public void SetTopItem(string itemID)
	{
		ScrollData scrollData = CurrentScrollData;
		int index = scrollData != null ? scrollData.GetIndex(itemID) : -1;
		if (index > 0)
		{
			ScrollDataItem dataItem = scrollData.m_ComponentList[index];
			scrollData.m_ComponentList.RemoveAt(index);
			scrollData.m_ComponentList.Insert(0, dataItem);
			m_ScrollItemController.ResetScrollController();
		}
	}

	/// <summary>
	/// Makes the object's renderers drawn only inside the tray (clipped) or anywhere (an item dragged out).
	/// </summary>
	public void RefreshAssetClipping(GameObject itemObject, bool clipped)
	{
		foreach (Renderer renderer in itemObject.GetComponentsInChildren<Renderer>())
		{
			if (renderer.material.HasProperty(CLIPPING_PROPERTY))
			{
				renderer.material.SetFloat(CLIPPING_PROPERTY, clipped ? 1f : 0f);
			}
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The list's items, or those that the step of its LoadScrollDataFromItemsAddedInStep nick name added.
	/// </summary>
	private List<string> GetItemIds(BakingStepScrollData stepScrollData)
	{
		List<string> itemIds = new List<string>();
		if (!string.IsNullOrEmpty(stepScrollData.LoadScrollDataFromItemsAddedInStep))
		{
			RecipeStep step = RecipeManager.Instance.Recipe.GetRecipeStep(stepScrollData.LoadScrollDataFromItemsAddedInStep);
			if (step != null)
			{
				itemIds.AddRange(step.AddedItems.Keys);
			}
			return itemIds;
		}
		stepScrollData.ScrollItems.ForEach(scrollItem => itemIds.Add(scrollItem.m_ItemId));
		return itemIds;
	}

	private List<ItemContainer> GetItemContainers()
	{
		List<ItemContainer> itemContainers = new List<ItemContainer>();
		foreach (GameObject item in m_ScrollItemController.ItemContainers)
		{
			ItemContainer itemContainer = item != null ? item.GetComponent<ItemContainer>() : null;
			if (itemContainer != null)
			{
				itemContainers.Add(itemContainer);
			}
		}
		return itemContainers;
	}
	#endregion
}
