/*
 * Bread recipe step for adding items to anchors, built from a SecurityElement passed to the base.
 */
using System.Security;

public class BreadAddToAnchorRecipeStep : AddToAnchorsRecipeStep
{
	public BreadAddToAnchorRecipeStep( SecurityElement child ) : base(child) {}
}
