/*
 * A payoff step built from a SecurityElement that always turns off more-apps and the pause panel.
 */
using System.Security;

public class LunchBoxPayoffRecipeStep : PayoffRecipeStep
{
	public override bool CanShowMoreApps
	{
		get
		{
			return false;
		}
	}

	public LunchBoxPayoffRecipeStep(SecurityElement child)
		: base(child)
	{
	}

	public override bool ShowPausePanel()
	{
		return false;
	}
}
