using UnityEngine;

/// <summary>
/// Lays on the food eaten in the school yard the items that its recipe saved to disk: the items of each step of the
/// recipe's file that saves its items (saveItems), as the recipe manager kept them, each made from its tray item
/// prefab (Tray/Items/&lt;item&gt;) on the recipe's anchor: the soup's toppings on its drink, the other recipes'
/// items over their food.
/// </summary>
public class LunchBoxEatingObjectLoader : MonoBehaviour
{
	#region Fields
	private const string RECIPES_PATH = "XML/Recipes/";
	private const string ITEMS_PATH = "Tray/Items";

	public Transform m_CupcakeAnchor;
	public Transform m_KebabAnchor;
	public Transform m_SandwichAnchor;
	public Transform m_SoupAnchor;
	#endregion

	#region Public Methods
	public void LoadAssetsFor(string recipeName)
	{
		Transform anchor = GetAnchor(recipeName);
		Recipe recipe = new Recipe(recipeName, RECIPES_PATH + recipeName);
		for (int i = 0; i < recipe.NbRecipeSteps; i++)
		{
			RecipeStep step = recipe.GetRecipeStep(i);
			string[] items = step.SaveItems ? RecipeManager.Instance.GetItemsFromStep(recipeName, step.StepNickName) : null;
			if (items == null)
			{
				continue;
			}
			foreach (string item in items)
			{
				Transform itemObject = RecipeAssetsLoader.LoadAssetItem<Transform>(item, ITEMS_PATH);
				if (itemObject != null)
				{
					itemObject.SetParent(anchor, false);
					itemObject.gameObject.SetActive(true);
				}
			}
		}
	}
	#endregion

	#region Private Methods
	private Transform GetAnchor(string recipeName)
	{
		switch (recipeName)
		{
			case GameConstants.CUPCAKE_RECIPE_NAME:
				return m_CupcakeAnchor;
			case GameConstants.KEBAB_RECIPE_NAME:
				return m_KebabAnchor;
			case GameConstants.SANDWICH_RECIPE_NAME:
				return m_SandwichAnchor;
			default:
				return m_SoupAnchor;
		}
	}
	#endregion
}
