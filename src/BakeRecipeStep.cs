/*
 * A baking step that adds nothing to the base recipe step parsing.
 */
using System.Security;

public class BakeRecipeStep : RecipeStep
{
	public BakeRecipeStep(SecurityElement child) : base(child)
	{
	}
}
