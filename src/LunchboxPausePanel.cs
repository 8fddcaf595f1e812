/// <summary>
/// On open, if a recipe manager exists, shows special orders only when challenges are not hidden.
/// </summary>
public class LunchboxPausePanel : PausePanel
{
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		if (!RecipeManager.IsInstanceNull)
		{
			m_SpecialOrderParent.gameObject.SetActive(!RecipeManager.Instance.HideChallenge);
		}
	}
}
