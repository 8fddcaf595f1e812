using UnityEngine;

/// <summary>
/// A recipe's food as the school yard eats it, bite by bite: the food renderer shows the picture of the food (the
/// photo taken when it went into the lunch box) through the eating canvas, where each tap lays a bite and the bites
/// leave the food out; the evaluation says when the bites have eaten it all; the recipe's own items lie over it at
/// the asset anchor.
/// </summary>
public class RecipeEatingData : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The recipe whose food this is.
	/// </summary>
	public string m_RecipeName = string.Empty;

	/// <summary>
	/// Where the recipe's items are laid over the food.
	/// </summary>
	public Transform m_AssetAnchor;

	/// <summary>
	/// The renderer that shows the picture of the food.
	/// </summary>
	public Renderer m_FoodRenderer;

	/// <summary>
	/// The canvas of the bites, shown on the food renderer while the food is eaten.
	/// </summary>
	public TouchableCanvas m_FoodEatingCanvas;

	/// <summary>
	/// Judges the bites on the eating canvas.
	/// </summary>
	public CanvasEvaluation m_FoodCanvasEvaluation;
	#endregion
}
