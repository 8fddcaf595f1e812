using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A shape of lunch box, as its prefab holds it: the animation of its lid ("Open" and "Close" clips, with its events),
/// the hint at its latch, the mask of the shape for the layers drawn on it, the lunch box textures that a lunch box of
/// the gallery shows, and the transform their masks follow while the lid moves. Opening or closing the lid calls back
/// on each frame of the clip and once it has played.
/// </summary>
public class LunchboxShape : MonoBehaviour
{
	#region Fields
	private const string OPEN_ANIMATION = "Open";
	private const string CLOSE_ANIMATION = "Close";

	[SerializeField]
	private Animation m_LunchboxAnimation;

	[SerializeField]
	private HintAnimation m_LatchHint;

	[SerializeField]
	private Texture2D m_ShapeMask;

	[SerializeField]
	private HKLunchbox m_HKLunchBoxTextures;

	[SerializeField]
	private Transform m_MaskScalingTransform;
	#endregion

	#region Properties
	public Animation LunchboxAnimation
	{
		get { return m_LunchboxAnimation; }
	}

	public HintAnimation LatchHint
	{
		get { return m_LatchHint; }
	}

	public Texture2D ShapeMask
	{
		get { return m_ShapeMask; }
	}

	public HKLunchbox HKLunchBoxTextures
	{
		get { return m_HKLunchBoxTextures; }
	}

	public Transform MaskScalingTransform
	{
		get { return m_MaskScalingTransform; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Stops the lid where it is, closed until it is opened.
	/// </summary>
	public void ResetAnimation()
	{
		m_LunchboxAnimation.Stop();
	}

	public void OpenLunchbox(Action onOpened, Action onUpdate)
	{
		StartCoroutine(PlayLid(OPEN_ANIMATION, onOpened, onUpdate));
	}

	public void CloseLunchbox(Action onClosed, Action onUpdate)
	{
		StartCoroutine(PlayLid(CLOSE_ANIMATION, onClosed, onUpdate));
	}

	/// <summary>
	/// Gives the lunch box textures the surface, stickers and glitter that the gallery item saved.
	/// </summary>
	public void ApplySurfaceAndGlitterTextures(GalleryItemData galleryItem)
	{
		m_HKLunchBoxTextures.ApplySurfaceTextures(galleryItem);
		m_HKLunchBoxTextures.ApplyGlitterTexture(galleryItem);
	}

	/// <summary>
	/// Shows the lunch box of the gallery index on the shape through its lunch box textures.
	/// </summary>
	public void ApplySurfaceAndGlitterTexturesFromGalleryIndex(int index)
	{
		ApplySurfaceAndGlitterTextures(GalleryItemManager.Instance.GetGalleryItem(index));
		EnableAndScaleTextures(HKLunchbox.eMaskType.creating, true);
	}

	/// <summary>
	/// Shows the lunch box last saved in the gallery on the shape.
	/// </summary>
	public void ApplyLastSurfaceAndGlitterTextures()
	{
		ApplySurfaceAndGlitterTexturesFromGalleryIndex(GalleryItemManager.Instance.GalleryItems.Count - 1);
	}

	/// <summary>
	/// Shows or hides the lunch box textures, their masks sized to the scaling parent (for a lunch box being made,
	/// the only masks there are).
	/// </summary>
	public void EnableAndScaleTextures(HKLunchbox.eMaskType maskType, bool isEnabled)
	{
		m_HKLunchBoxTextures.gameObject.SetActive(isEnabled);
		m_HKLunchBoxTextures.SetMaskSize();
	}
	#endregion

	#region Private Methods
	private IEnumerator PlayLid(string clipName, Action onPlayed, Action onUpdate)
	{
		m_LunchboxAnimation.Play(clipName);
		do
		{
			if (onUpdate != null)
			{
				onUpdate();
			}
			yield return null;
		}
		while (m_LunchboxAnimation.IsPlaying(clipName));

		if (onPlayed != null)
		{
			onPlayed();
		}
	}
	#endregion
}
