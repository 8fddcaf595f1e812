using UnityEngine;

/// <summary>
/// A lunch box as the cafeteria and the school yard show it: a shape whose surface shows the drawing and the
/// stickers that the lunch box steps saved.
/// </summary>
public class HKLunchbox : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The renderer of the lunch box's drawn surface.
	/// </summary>
	[SerializeField]
	private Renderer m_SurfaceRenderer;

	/// <summary>
	/// The renderer of the stickers laid on the surface.
	/// </summary>
	[SerializeField]
	private Renderer m_StickersRenderer;
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the surface and the stickers of the lunch box saved in the gallery item.
	/// </summary>
	public void ApplySurfaceTextures(GalleryItemData galleryItem)
	{
		m_SurfaceRenderer.material.mainTexture = galleryItem.FullResolutionTexture;
		m_StickersRenderer.material.mainTexture = galleryItem.FullResolutionStickerTexture;
	}
	#endregion
}
