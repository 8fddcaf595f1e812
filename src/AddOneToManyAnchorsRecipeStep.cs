/*
 * Recipe step with no behaviour of its own beyond the base step.
 */
using System.Security;

public class AddOneToManyAnchorsRecipeStep : RecipeStep
{
	public AddOneToManyAnchorsRecipeStep (SecurityElement child) : base (child)
	{}
}
