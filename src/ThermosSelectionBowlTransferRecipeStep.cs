/*
 * A bowl-transfer recipe step for choosing a thermos, built from an XML element with only base
 * behaviour.
 */
using System.Security;

public class ThermosSelectionBowlTransferRecipeStep : BowlTransferRecipeStep
{
	public ThermosSelectionBowlTransferRecipeStep(SecurityElement child) : base(child)
	{
	}
}
