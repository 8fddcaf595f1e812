using UnityEngine;

namespace BakingParameters
{
	/// <summary>
	/// What the ingredients file says of an ingredient in a bowl: the colour it gives the content and the volume a
	/// quantity of it takes.
	/// </summary>
	public static class IngredientParameters
	{
		#region Public Methods
		/// <summary>
		/// The ingredient's colour; white for an ingredient the file does not list.
		/// </summary>
		public static Color GetColor(string ingredientType)
		{
			Ingredient ingredient;
			return RecipeManager.Instance.Ingredients.TryGetValue(ingredientType, out ingredient) ? ingredient.Color : Color.white;
		}

		/// <summary>
		/// The millilitres that the quantity of the ingredient takes.
		/// </summary>
		public static float GetVolume(string ingredientType, float quantity)
		{
			return quantity * RecipeManager.Instance.GetIngredientUnitToMillimeter(ingredientType);
		}
		#endregion
	}
}
