namespace BakingEnums
{
	/// <summary>
	/// The kinds of component that a recipe is made of.
	/// </summary>
	public enum eComponentTypes
	{
		BOWL,
		DESSERT,
		APPLIANCE_TOOL,
		RECIPE_ITEM,
		INGREDIENT
	}
}
