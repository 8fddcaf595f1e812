/*
 * Slush-pouring recipe step that loads only what the base step reads from its element.
 */
using System.Security;

public class SlushPouringRecipeStep : RecipeStep {

	public SlushPouringRecipeStep (SecurityElement child) : base (child) {
	}

	protected override void LoadStep (SecurityElement child) {
		base.LoadStep(child);
	}

}
