using UnityEngine;

/// <summary>
/// Creates a recipe's objects from their prefabs under Resources.
/// </summary>
public static class RecipeAssetsLoader
{
	#region Public Methods
	/// <summary>
	/// Instantiates the prefab of the name in the folder and gives its component of type T; null when there is
	/// no such prefab.
	/// </summary>
	public static T LoadAssetItem<T>(string assetName, string path = "") where T : Component
	{
		GameObject prefab = Resources.Load(string.IsNullOrEmpty(path) ? assetName : path.TrimEnd('/') + "/" + assetName) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		return ((GameObject)Object.Instantiate(prefab)).GetComponent<T>();
	}
	#endregion
}
