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

	[SerializeField]
	private UIButton m_Button;
	#endregion

	#region Properties
	public GalleryItemData GalleryItem
	{
		get { return m_GalleryItem; }
	}

	/// <summary>
	/// The button that a tap on the slot fires.
	/// </summary>
	public UIButton Button
	{
		get { return m_Button; }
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
