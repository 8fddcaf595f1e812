using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cell of the gallery's scroll list: up to a number of the lunch boxes saved in the gallery, side by side across
/// the list's bounds (a slot made from the cell item prefab for each). Cell i holds the gallery's items from i times
/// that number on, the newest first when the order is inverted.
/// </summary>
public class GalleryScrollDataCell : ScrollDataItem
{
	#region Fields
	private List<GalleryDataSlotItem> m_CellItems = new List<GalleryDataSlotItem>();
	#endregion

	#region Properties
	public IList<GalleryDataSlotItem> CellItems
	{
		get { return m_CellItems.AsReadOnly(); }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Makes the cell's slots, spread evenly across the bounds (along x in a vertical list, down y in a horizontal one);
	/// an item that cannot be shown gets no slot.
	/// </summary>
	public void LoadCellItems(int cellIndex, BoxCollider bounds, bool isVertical, GameObject cellItemPrefab, int nbItemsPerCell, bool invertedOrder)
	{
		IList<GalleryItemData> galleryItems = GalleryItemManager.Instance.GalleryItems;
		float spacing = (isVertical ? bounds.size.x : bounds.size.y) / nbItemsPerCell;
		for (int i = 0; i < nbItemsPerCell; i++)
		{
			int index = cellIndex * nbItemsPerCell + i;
			if (index >= galleryItems.Count)
			{
				break;
			}
			GameObject cellItem = (GameObject)Instantiate(cellItemPrefab);
			GalleryDataSlotItem slotItem = cellItem.GetComponent<GalleryDataSlotItem>();
			if (slotItem == null || !slotItem.SetGalleryItem(galleryItems[invertedOrder ? galleryItems.Count - 1 - index : index]))
			{
				Destroy(cellItem);
				continue;
			}
			float offset = (i - (nbItemsPerCell - 1) * 0.5f) * spacing;
			cellItem.transform.parent = m_ToBeDisplayed.transform;
			cellItem.transform.localPosition = isVertical ? new Vector3(offset, 0f, 0f) : new Vector3(0f, -offset, 0f);
			m_CellItems.Add(slotItem);
		}
	}
	#endregion
}
