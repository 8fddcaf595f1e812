namespace BakingEnums
{
	/// <summary>
	/// The units an ingredient's quantity is counted in.
	/// </summary>
	public enum eIngredientUnit
	{
		UNIT,
		DROP
	}
}
