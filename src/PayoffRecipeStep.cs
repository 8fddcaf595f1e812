using System.Security;

/// <summary>
/// A step that pays the player off for what was made, with confetti.
/// </summary>
public class PayoffRecipeStep : RecipeStep
{
	#region Constructor
	public PayoffRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion
}
