using UnityEngine;

/// <summary>
/// A slot that shows one of the lunch boxes saved in the gallery: its thumbnail, on the slot's renderer.
/// </summary>
public class GalleryDataSlotItem : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private Renderer m_ThumbnailRenderer;

	private GalleryItemData m_GalleryItem;
	#endregion

	#region Properties
	public GalleryItemData GalleryItem
	{
		get { return m_GalleryItem; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the gallery item; false, showing nothing, when it has no thumbnail on disk.
	/// </summary>
	public bool SetGalleryItem(GalleryItemData galleryItem)
	{
		if (galleryItem == null || !galleryItem.LoadThumbnail())
		{
			return false;
		}
		m_GalleryItem = galleryItem;
		m_ThumbnailRenderer.material.mainTexture = galleryItem.Thumbnail;
		return true;
	}
	#endregion
}
