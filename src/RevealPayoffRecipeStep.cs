/*
 * Recipe step for the payoff reveal that turns off the more-apps option and the pause panel.
 */
using System.Security;

public class RevealPayoffRecipeStep : RecipeStep
{
	#region Main Methods

	public RevealPayoffRecipeStep(SecurityElement child)
	: base(child)
	{

	}

	public override bool CanShowMoreApps
	{
		get { return false; }
	}

	public override bool ShowPausePanel()
	{
		return false;
	}
	#endregion
}
