using UnityEngine;

/// <summary>
/// A lunch box as the cafeteria and the school yard show it: a shape whose surface shows the drawing and the
/// stickers that the lunch box steps saved.
/// </summary>
public class HKLunchbox : MonoBehaviour
{
	#region Enums
	/// <summary>
	/// The masks that the surface and the stickers are cut by: those of the lunch box being made (its shape's).
	/// </summary>
	public enum eMaskType
	{
		creating
	}
	#endregion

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

	/// <summary>
	/// The transform whose scale the masks of the surface and the stickers follow (the lid, while it opens and closes).
	/// </summary>
	public Transform m_ScalingParent;

	private const string MASK_SCALE_PROPERTY = "_MaskScale";
	private const string GLITTER_MASK_PROPERTY = "_GlitterMask";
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

	/// <summary>
	/// Gives the masks of the surface and the stickers the scale of the scaling parent.
	/// </summary>
	public void SetMaskSize()
	{
		if (m_ScalingParent != null)
		{
			m_SurfaceRenderer.material.SetVector(MASK_SCALE_PROPERTY, m_ScalingParent.lossyScale);
			m_StickersRenderer.material.SetVector(MASK_SCALE_PROPERTY, m_ScalingParent.lossyScale);
		}
	}

	/// <summary>
	/// Shows on the surface the glitter that the drawing of the gallery item laid.
	/// </summary>
	public void ApplyGlitterTexture(GalleryItemData galleryItem)
	{
		m_SurfaceRenderer.material.SetTexture(GLITTER_MASK_PROPERTY, galleryItem.FullResolutionGlitter);
	}
	#endregion
}
