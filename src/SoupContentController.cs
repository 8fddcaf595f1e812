/*
 * Loads soup special ingredients from the soup layer path and stacks them on an anchor. Each new
 * ingredient sits at the anchor origin, 0.1 lower in local z than the previous one, with rotation
 * and scale reset. With no anchor, the base class handles placement.
 */
using UnityEngine;

public class SoupContentController : BowlContentController 
{
	private const string LAYER_PATH = "SpecialIngredient/IngredientLayer/Soup";
	private const float NEW_INGREDIENT_Z_DIFFERENCE = -0.1f;

	public Transform m_SpecialIngredientAnchorPoint;

	private SpecialIngredient m_PreviousSpecialIngredient;

	protected override SpecialIngredient LoadSpecialIngredient(string ingredientType)
	{
		return RecipeAssetsLoader.LoadAssetItem<SpecialIngredient>(ingredientType, LAYER_PATH);
	}

	protected override void PositionSpecialIngredient(SpecialIngredient specialIngredient)
	{
		if (m_SpecialIngredientAnchorPoint == null)
		{
			base.PositionSpecialIngredient(specialIngredient);
		}
		else
		{
			specialIngredient.transform.parent = m_SpecialIngredientAnchorPoint;
			if (null != m_PreviousSpecialIngredient)
			{
				// Each new ingredient is placed relative to the last one: z values go 0, then
				// -0.1, then -0.2, and so on.
				specialIngredient.transform.localPosition = new Vector3(0, 0, m_PreviousSpecialIngredient.transform.localPosition.z + NEW_INGREDIENT_Z_DIFFERENCE);
			}
			else
			{
				specialIngredient.transform.localPosition = Vector3.zero;
			}
			m_PreviousSpecialIngredient = specialIngredient;
			specialIngredient.transform.localEulerAngles = Vector3.zero;
			specialIngredient.transform.localScale = Vector3.one;
		}
	}
}
