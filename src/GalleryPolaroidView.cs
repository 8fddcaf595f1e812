using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The polaroid of a lunch box tapped on the cafeteria's shelf, root of the GalleryPolaroid scene: it shows the photo
/// of the gallery item whose index it is opened with (GALLERY_TEXTURE_INDEX). Its close button names the flow's
/// CLOSE.
/// </summary>
public class GalleryPolaroidView : View
{
	#region Fields
	[SerializeField]
	private Renderer m_PhotoRenderer;
	#endregion

	#region View
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		object itemIndex;
		GalleryItemData galleryItem = m_Parameters.TryGetValue(GameConstants.GALLERY_TEXTURE_INDEX, out itemIndex) ? GalleryItemManager.Instance.GetGalleryItem((int)itemIndex) : null;
		if (galleryItem != null)
		{
			m_PhotoRenderer.material.mainTexture = galleryItem.FullResolutionTexture;
		}
	}
	#endregion
}
