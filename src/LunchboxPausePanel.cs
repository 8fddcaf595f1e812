/// <summary>
/// On open, if a recipe manager exists, shows special orders only when challenges are not hidden: the current
/// recipe's.
/// </summary>
public class LunchboxPausePanel : PausePanel
{
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		if (!RecipeManager.IsInstanceNull)
		{
			m_SpecialOrderParent.gameObject.SetActive(!RecipeManager.Instance.HideChallenge);
			SpecialOrderItemPause order = m_SpecialOrderParent.GetComponentInChildren<SpecialOrderItemPause>(true);
			if (order != null && !RecipeManager.Instance.HideChallenge)
			{
				order.LoadCorrectFood(RecipeManager.Instance.Recipe.RecipeName);
			}
		}
	}
}
