using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using BakingEnums;

/// <summary>
/// A step that adds ingredients, each listed in the step's element as
/// &lt;Ingredient type="Ham" quantity="1" unit="UNIT"/&gt; (unit is UNIT when left out).
/// </summary>
public class AddIngredientsRecipeStep : RecipeStep
{
	#region Fields
	public const string INGREDIENT_TAG = "Ingredient";

	protected Dictionary<string, List<RecipeIngredient>> m_ToAddIngredientsList;
	#endregion

	#region Constructor
	public AddIngredientsRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion

	#region Properties
	/// <summary>
	/// The ingredients to add, by ingredient type.
	/// </summary>
	public Dictionary<string, List<RecipeIngredient>> ToAddIngredientsList
	{
		get { return m_ToAddIngredientsList; }
	}
	#endregion

	#region Protected Methods
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		m_ToAddIngredientsList = new Dictionary<string, List<RecipeIngredient>>();
		if (child.Children == null)
		{
			return;
		}

		foreach (SecurityElement element in child.Children)
		{
			if (element.Tag == INGREDIENT_TAG)
			{
				string type = element.Attribute("type");
				string unit = element.Attribute("unit");
				RecipeIngredient ingredient = new RecipeIngredient(type, float.Parse(element.Attribute("quantity"), CultureInfo.InvariantCulture),
					unit == null ? eIngredientUnit.UNIT : (eIngredientUnit)Enum.Parse(typeof(eIngredientUnit), unit));
				if (!m_ToAddIngredientsList.ContainsKey(type))
				{
					m_ToAddIngredientsList.Add(type, new List<RecipeIngredient>());
				}
				m_ToAddIngredientsList[type].Add(ingredient);
			}
		}
	}
	#endregion
}
