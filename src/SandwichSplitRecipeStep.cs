/*
 * Recipe step for splitting the sandwich that adds nothing to the base recipe step.
 */
using System.Security;

public class SandwichSplitRecipeStep : RecipeStep
{
	#region Main Methods

	#region Constructor

	public SandwichSplitRecipeStep(SecurityElement child)
		: base(child)
	{

	}
	#endregion

    #endregion
}
