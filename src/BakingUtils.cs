using System.Collections.Generic;
using System.Text;
using BakingEnums;

/// <summary>
/// Helpers of the recipe steps: ingredient quantities and the asset names of the enum values.
/// </summary>
public static class BakingUtils
{
	#region Public Methods
	/// <summary>
	/// The total quantity of the ingredients of a category, in millilitres (each unit times the ingredient's
	/// unitToMl) or in their own units.
	/// </summary>
	public static float GetQuantity(Dictionary<string, RecipeIngredient> ingredients, eIngredientCategory category, bool inMillilitres)
	{
		float quantity = 0.0f;
		foreach (RecipeIngredient ingredient in ingredients.Values)
		{
			Ingredient definition;
			if (RecipeManager.Instance.Ingredients.TryGetValue(ingredient.IngredientType, out definition) && definition.Category == category)
			{
				quantity += inMillilitres ? ingredient.Quantity * definition.UnitToMl : ingredient.Quantity;
			}
		}
		return quantity;
	}

	/// <summary>
	/// The asset name of an enum value's name: APPLIANCE_TOOL gives ApplianceTool.
	/// </summary>
	public static string EnumToAssetName(string enumName)
	{
		StringBuilder assetName = new StringBuilder();
		foreach (string word in enumName.Split('_'))
		{
			if (word.Length > 0)
			{
				assetName.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1).ToLowerInvariant());
			}
		}
		return assetName.ToString();
	}

	/// <summary>
	/// The enum value's name of an asset name: FoodColoringRed gives FOOD_COLORING_RED.
	/// </summary>
	public static string AssetNameToEnum(string assetName)
	{
		StringBuilder enumName = new StringBuilder();
		for (int i = 0; i < assetName.Length; i++)
		{
			if (i > 0 && char.IsUpper(assetName[i]))
			{
				enumName.Append('_');
			}
			enumName.Append(char.ToUpperInvariant(assetName[i]));
		}
		return enumName.ToString();
	}
	#endregion
}
