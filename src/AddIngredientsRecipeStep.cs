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
	protected Dictionary<string, RecipeIngredient> m_AddedIngredientsForInstruction = new Dictionary<string, RecipeIngredient>();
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

	/// <summary>
	/// The quantities of the ingredients added so far in the step, by ingredient type.
	/// </summary>
	public Dictionary<string, RecipeIngredient> AddedIngredientsForInstruction
	{
		get { return m_AddedIngredientsForInstruction; }
	}

	/// <summary>
	/// Whether every ingredient to add is in, in its whole quantity.
	/// </summary>
	public bool AreAllIngredientsAdded
	{
		get
		{
			foreach (KeyValuePair<string, List<RecipeIngredient>> ingredients in m_ToAddIngredientsList)
			{
				float toAdd = 0f;
				ingredients.Value.ForEach(ingredient => toAdd += ingredient.Quantity);
				RecipeIngredient added;
				if (!m_AddedIngredientsForInstruction.TryGetValue(ingredients.Key, out added) || added.Quantity < toAdd)
				{
					return false;
				}
			}
			return true;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Counts a quantity of the ingredient as added in the step.
	/// </summary>
	public void AddIngredientsForStep(string ingredientType, float quantity, eIngredientUnit unit)
	{
		RecipeIngredient added;
		if (m_AddedIngredientsForInstruction.TryGetValue(ingredientType, out added))
		{
			added.AddQuantity(quantity);
		}
		else
		{
			m_AddedIngredientsForInstruction.Add(ingredientType, new RecipeIngredient(ingredientType, quantity, unit));
		}
	}

	/// <summary>
	/// Forgets the ingredients added, with the step's added items.
	/// </summary>
	public override void ClearAddedItems()
	{
		base.ClearAddedItems();
		m_AddedIngredientsForInstruction.Clear();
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
