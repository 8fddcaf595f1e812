using UnityEngine;

/// <summary>
/// What the recipe steps share: the check mark of a finished step, made from its prefab (Checkmark/Checkmark).
/// </summary>
public class BakingCommonFunctions : SingletonComponent<BakingCommonFunctions>
{
	#region Fields
	private const string CHECKMARK_PREFAB_NAME = "Checkmark";
	private const string CHECKMARK_PREFAB_PATH = "Checkmark";
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows a check mark at the position and calls back once it has disappeared; at once when there is no check
	/// mark prefab.
	/// </summary>
	public void ShowCheckmark(Vector3 position, OnCheckMarkDisappeared onCheckMarkDisappeared)
	{
		Checkmark checkmark = RecipeAssetsLoader.LoadAssetItem<Checkmark>(CHECKMARK_PREFAB_NAME, CHECKMARK_PREFAB_PATH);
		if (checkmark == null)
		{
			if (onCheckMarkDisappeared != null)
			{
				onCheckMarkDisappeared();
			}
			return;
		}
		checkmark.transform.position = position;
		checkmark.Show(() =>
		{
			Destroy(checkmark.gameObject);
			if (onCheckMarkDisappeared != null)
			{
				onCheckMarkDisappeared();
			}
		});
	}
	#endregion
}
