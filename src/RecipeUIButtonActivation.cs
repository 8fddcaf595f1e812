/*
 * After base handling, loads the recipe named by the button's action key, if one is set.
 */
using UnityEngine;

public class RecipeUIButtonActivation : UIButton
{
	public override void OnButtonFire() 
	{
		base.OnButtonFire();
		if (!string.IsNullOrEmpty(m_ActionKey))
		{
			RecipeManager.Instance.LoadRecipe(m_ActionKey);
		}
	}
}
