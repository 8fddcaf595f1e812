using UnityEngine;

/// <summary>
/// Builds a lunch box that the lunch box steps saved in the gallery: the last one made, or the one of a gallery
/// index. The lunch box is the prefab of its shape in the given folder (the first shape when none was saved),
/// placed at the anchor and showing the saved surface.
/// </summary>
public static class LunchboxBuilder
{
	#region Fields
	private const string DEFAULT_SHAPE = "Lunchbox1";
	#endregion

	#region Public Methods
	public static HKLunchbox LoadLastLunchboxCreated(string path, GameObject anchor)
	{
		return LoadLunchboxByIndex(path, anchor, GalleryItemManager.Instance.GalleryItems.Count - 1);
	}

	/// <summary>
	/// The lunch box of the gallery index; null when its shape has no prefab.
	/// </summary>
	public static HKLunchbox LoadLunchboxByIndex(string path, GameObject anchor, int index)
	{
		GalleryItemData galleryItem = index >= 0 ? GalleryItemManager.Instance.GetGalleryItem(index) : null;
		string shape = galleryItem != null && !string.IsNullOrEmpty(galleryItem.ShapeID) ? galleryItem.ShapeID : DEFAULT_SHAPE;

		GameObject prefab = Resources.Load(path + shape) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("LunchboxBuilder: no lunch box at " + path + shape);
			return null;
		}

		HKLunchbox lunchbox = ((GameObject)Object.Instantiate(prefab)).GetComponent<HKLunchbox>();
		lunchbox.transform.parent = anchor.transform;
		lunchbox.transform.localPosition = Vector3.zero;
		if (galleryItem != null)
		{
			lunchbox.ApplySurfaceTextures(galleryItem);
		}
		return lunchbox;
	}
	#endregion
}
