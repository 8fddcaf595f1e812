using UnityEngine;

/// <summary>
/// Game-wide helpers.
/// </summary>
public static class GenericFunctions
{
	#region Fields
	private const string PNG_EXTENSION = ".png";
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts the game over: achievements and special order challenges go back to their first state.
	/// </summary>
	public static void ResetGame()
	{
		AchievementManager.Instance.ResetAchievements();
		DynamicOrderManager.Instance.ResetChallenges();
	}

	/// <summary>
	/// Shows the dialog prompt with a localised title and message.
	/// </summary>
	public static void ShowMessageBox(string titleKey, string messageKey)
	{
		TelraTia.BelnoTra.Views.Dialogs.DialogBuilder dialog = new TelraTia.BelnoTra.Views.Dialogs.DialogBuilder();
		dialog.TitleText = titleKey;
		dialog.MessageText = messageKey;
		dialog.IsLocalized = true;
		dialog.ShowDialog();
	}

	/// <summary>
	/// The store product that unlocks the recipe; empty for a recipe that no product sells.
	/// </summary>
	public static string MapRecipeNameToProductId(string recipeName)
	{
		switch (recipeName)
		{
			case GameConstants.SANDWICH_RECIPE_NAME:
				return PackDefinitionData.HelloKittyClubSandwich.ToString();
			case GameConstants.CUPCAKE_RECIPE_NAME:
				return PackDefinitionData.HelloKittyCupcakes.ToString();
			case GameConstants.SOUP_RECIPE_NAME:
				return PackDefinitionData.ScrumptiousSoup.ToString();
			case GameConstants.KEBAB_RECIPE_NAME:
				return PackDefinitionData.YogurtFruitKebabs.ToString();
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// The save key that counts the trial runs left of the recipe.
	/// </summary>
	public static string MapRecipeNameToTrialKey(string recipeName)
	{
		switch (recipeName)
		{
			case GameConstants.SANDWICH_RECIPE_NAME:
				return GameConstants.SANDWICH_TRIAL_KEY;
			case GameConstants.CUPCAKE_RECIPE_NAME:
				return GameConstants.CUPCAKE_TRIAL_KEY;
			case GameConstants.SOUP_RECIPE_NAME:
				return GameConstants.SOUP_TRIAL_KEY;
			case GameConstants.KEBAB_RECIPE_NAME:
				return GameConstants.KEBAB_TRIAL_KEY;
			default:
				return GameConstants.RECIPE_TRIAL_KEY + recipeName;
		}
	}

	public static bool IsPackFree(string productId)
	{
		return PackDefinition.Instance.IsPackFree(productId);
	}

	/// <summary>
	/// Whether the recipe may be made: its pack is free or bought, or it has trial runs left (as many as the
	/// configuration gives until the save counts them down).
	/// </summary>
	public static bool CheckRecipeUnlockedFreeOrTrialRunsAvailable(string recipeName)
	{
		string productId = MapRecipeNameToProductId(recipeName);
		int trialRuns = SaveManager.Instance.Load(MapRecipeNameToTrialKey(recipeName), ConfigurationManager.Instance.GetIntValue(GameConstants.RECIPE_TRIAL_KEY, 0));
		return IsPackFree(productId) || NorleRiaLockableItem.IsPackUnlocked(productId) || trialRuns > 0;
	}

	/// <summary>
	/// The parameters of the appliance of the key ("Oven", "Freezer"): the step default values of GameConstants, each
	/// replaced by the configuration's, where the configuration holds an object of that key.
	/// </summary>
	public static System.Collections.Hashtable LoadValues(string key)
	{
		System.Collections.Hashtable values = new System.Collections.Hashtable((System.Collections.Hashtable)GameConstants.STEP_DEFAULT_VALUES[key]);
		System.Collections.Hashtable configured = ConfigurationManager.Instance.GetObjectValue(key) as System.Collections.Hashtable;
		if (configured != null)
		{
			foreach (System.Collections.DictionaryEntry value in configured)
			{
				values[value.Key] = value.Value;
			}
		}
		return values;
	}

	/// <summary>
	/// Whether the atlas holds a sprite of the name.
	/// </summary>
	public static bool SpriteExistsInAtlasData(LandanoSpriteAtlasData atlasData, string spriteName)
	{
		return atlasData != null && atlasData.SpriteDataList.Exists(sprite => sprite.name == spriteName);
	}

	/// <summary>
	/// Whether the ID is the name of one of the game's recipes.
	/// </summary>
	public static bool IsRecipe(string itemId)
	{
		switch (itemId)
		{
			case GameConstants.SANDWICH_RECIPE_NAME:
			case GameConstants.CUPCAKE_RECIPE_NAME:
			case GameConstants.SOUP_RECIPE_NAME:
			case GameConstants.KEBAB_RECIPE_NAME:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Saves the texture as the PNG file of the name in the folder.
	/// </summary>
	public static void SaveTexture(string directory, string name, Texture2D texture)
	{
		ImageFileManager.SaveTextureToDisk(directory, name + PNG_EXTENSION, texture);
	}

	/// <summary>
	/// The texture of the PNG file of the name in the folder; null when there is none.
	/// </summary>
	public static Texture LoadTexture(string directory, string name)
	{
		return ImageFileManager.LoadTextureFromDisk(directory, name + PNG_EXTENSION);
	}

	/// <summary>
	/// Deletes the picture of the recipe's food that the school yard eats.
	/// </summary>
	public static void DeleteTextures(string recipeName)
	{
		ImageFileManager.DeleteFileFromDisk(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, recipeName + PNG_EXTENSION);
	}
	#endregion
}
