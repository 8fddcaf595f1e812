/*
 * Owns the single list of gallery slots and keeps list position and file number equal, so slot i
 * stores its files under number i. The first access to Instance scans the disk. New saves are
 * appended at the end and trim the oldest one once the limit is passed. Every removal renumbers
 * the survivors so their files move down to close the gap. CleanGallery and
 * CleanItemFullResolution free textures without touching any files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalleryItemManager
{
    #region Singleton
    private static GalleryItemManager m_Instance = null;
    /// <summary>
    /// The constructor loads the saved slots, so the disk scan happens on first use of Instance.
    /// </summary>
    private GalleryItemManager()
    {
        Load();
    }
    public static GalleryItemManager Instance
    {
        get
        {
            if(m_Instance == null)
                m_Instance = new GalleryItemManager();

            return m_Instance;
        }
    }
    #endregion Singleton

    private const int DEFAULT_NB_ITEMS = 25;

	private List<GalleryItemData> m_GalleryItemsData = new List<GalleryItemData>();
    public IList<GalleryItemData> GalleryItems
	{
		// The read-only wrapper keeps callers from adding or removing slots outside the methods
		// that keep the files in step.
		get { return m_GalleryItemsData.AsReadOnly(); }
	}
	
    ~GalleryItemManager()
    {
    }

    /// <summary>
    /// The private overload overwrites the default of 25 with 8, so this always returns 8.
    /// </summary>
    public int GetNbTotalItems()
    {
        int totalItems = DEFAULT_NB_ITEMS;
        GetNbTotalItems(ref totalItems);
        return totalItems;
    }

    public bool AddToGallery(Texture2D thumbnail, Dictionary<string, object> parameters)
    {
        // The new slot's number is the current count, so it lands right after the last one; its
        // constructor saves the files at once.
        m_GalleryItemsData.Add(new GalleryItemData(m_GalleryItemsData.Count, thumbnail, parameters));

        // With 8 saved, a ninth makes Count 9 > 8, so slot 0 is deleted and slots 1 to 8 are
        // renamed to 0 to 7.
        if(m_GalleryItemsData.Count > GetNbTotalItems())
            RemoveFromGallery(0);
        
        return true;
    }

    public void ResetGallery()
    {
        // Removing from the end means no survivor changes number, so the reorder after each
        // removal renames nothing.
        for (int i = m_GalleryItemsData.Count-1; i >= 0 ; i--)
        {
            RemoveFromGallery(i);
        }
    }

    public bool RemoveFromGallery(int itemIndex)
    {
        if(itemIndex < m_GalleryItemsData.Count)
        {
            // Textures are freed before the files are deleted, since DeleteItem frees only the
            // thumbnail itself.
            m_GalleryItemsData[itemIndex].CleanItem();
            m_GalleryItemsData[itemIndex].DeleteItem();
            m_GalleryItemsData[itemIndex] = null;
            m_GalleryItemsData.RemoveAt(itemIndex);
        }

        ReorderItems();
        return true;
    }

    public GalleryItemData GetGalleryItem(int itemIndex)
    {
        if(itemIndex < m_GalleryItemsData.Count)
            return m_GalleryItemsData[itemIndex];

        return null;
    }

    public void CleanGallery()
    {
        foreach(var item in m_GalleryItemsData)
        {
            if(item != null)
                item.CleanItem();
        }
    }

    /// <summary>
    /// Renumbers in ascending order: after slot k is removed, k+1 moves into the just-vacated k,
    /// then k+2 into k+1, so no move lands on an existing file.
    /// </summary>
    private void ReorderItems()
    {
        for (int i = m_GalleryItemsData.Count-1; i >= 0; i--)
        {
            if(m_GalleryItemsData[i] == null)
                m_GalleryItemsData.RemoveAt(i);
        }

        for (int i = 0; i < m_GalleryItemsData.Count; i++)
        {
            m_GalleryItemsData[i].ItemIndex = i;
        }
    }

    private void Load()
    {
        // Each pass probes the number equal to the current count. With files 0, 1 and 3, slots 0
        // and 1 load and every later pass probes 2, so loading stops at the first gap.
        for (int i = 0; i < GetNbTotalItems(); i++)
        {
            GalleryItemData newItem = new GalleryItemData(m_GalleryItemsData.Count);

            if(newItem.Exist())
            {
                m_GalleryItemsData.Add(newItem);
            }
            else
            {
                newItem.CleanItem();
                newItem = null;
            }
        }
    }
    
    private void GetNbTotalItems(ref int nbItems)
    {
        nbItems = 8;
    }

    #region Lunchbox Photos

    public void SaveLunchboxPhotosToGallery(string shapeIndex, Texture2D thumbnail, Texture2D highResTexture, Texture2D thumbnailStickers, Texture2D highRestTextureStickers, Texture2D highResGlitter)
    {
        // Saves only when the shape id and every layer are present, so slots saved this way have
        // all their files.
        if(string.IsNullOrEmpty(shapeIndex) || thumbnail == null || highResTexture == null || thumbnailStickers == null || highRestTextureStickers == null || highResGlitter == null)
            return;

        var dict = new Dictionary<string, object>();
        dict.Add(GalleryItemData.LUNCHBOX_SHAPE_KEY, shapeIndex);
        dict.Add(GalleryItemData.HIGH_RES_TEXTURE_KEY, highResTexture);
        dict.Add(GalleryItemData.HIGH_RES_TEXTURE_STICKER_KEY, highRestTextureStickers);
        dict.Add(GalleryItemData.THUMBNAIL_TEXTURE_STICKER_KEY, thumbnailStickers);
        dict.Add(GalleryItemData.HIGH_RES_GLITTER_KEY, highResGlitter);

        AddToGallery(thumbnail, dict);
    }

    public void CleanItemFullResolution(int itemIndex)
    {
        if(itemIndex >= 0 && itemIndex < m_GalleryItemsData.Count)
            m_GalleryItemsData[itemIndex].CleanFullResolution();
    }

    #endregion
}
