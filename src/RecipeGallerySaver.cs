using System.Collections;
using UnityEngine;

/// <summary>
/// Saves the lunch box the player has made to the gallery, with the textures of its layers that the lunch box steps
/// left in the recipe manager, once the frame is drawn.
/// </summary>
public class RecipeGallerySaver
{
	#region Fields
	private static RecipeGallerySaver m_Instance;
	#endregion

	#region Properties
	public static RecipeGallerySaver Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new RecipeGallerySaver();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Saves at the end of the frame, on the view's time, then calls onSaved.
	/// </summary>
	public void SaveToGallery(MonoBehaviour view, System.Action onSaved)
	{
		view.StartCoroutine(Save(onSaved));
	}
	#endregion

	#region Private Methods
	private IEnumerator Save(System.Action onSaved)
	{
		yield return new WaitForEndOfFrame();
		RecipeManager recipeManager = RecipeManager.Instance;
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery(recipeManager.m_LunchBoxID, recipeManager.m_LunchBoxSurfaceThumbnail, recipeManager.m_LunchBoxSurface, recipeManager.m_LunchBoxSurfaceThumbnailStickers, recipeManager.m_LunchBoxSurfaceStickers, recipeManager.m_LunchBoxSurfaceGlitter);
		if (onSaved != null)
		{
			onSaved();
		}
	}
	#endregion
}
