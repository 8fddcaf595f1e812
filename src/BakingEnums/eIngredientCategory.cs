namespace BakingEnums
{
	/// <summary>
	/// The kinds of ingredient, as an ingredient's category attribute names them.
	/// </summary>
	public enum eIngredientCategory
	{
		LIQUID,
		SOLID
	}
}
