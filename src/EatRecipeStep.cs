using System.Security;

/// <summary>
/// A step that readies food to be eaten (a soup boiled ...): a recipe step read as the base reads it.
/// </summary>
public class EatRecipeStep : RecipeStep
{
	#region Constructor
	public EatRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion
}
