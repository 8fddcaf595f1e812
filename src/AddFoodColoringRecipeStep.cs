/*
 * Holds a food-coloring step's settings, read from element attributes: a localization key for the
 * instruction, one for the ingredient line, and the number of drops required. Its text methods
 * build strings from the colors added to the step so far. The instruction names the chosen color
 * in bold, and the ingredient line lists every added color behind a bullet. The view compares the
 * added drop count against NumberOfRequiredDrops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class AddFoodColoringRecipeStep : RecipeStep {

    private const string LOCALIZED_KEY_INSTRUCTION_FOOD_COLORING        = "{0}";

    public const string FOOD_COLORING_INSTRUCTION_TAG   = "foodColoringInstruction";
    public const string FOOD_COLORING_INGREDIENT_TAG    = "foodColoringIngredient";
    public const string NUMBER_OF_REQUIRED_DROPS_TAG    = "requiredDrops";

    protected string	m_FoodColoringInstruction;
    protected string    m_FoodColoringIngredient;
    protected int		m_NumberOfRequiredDrops;

    public AddFoodColoringRecipeStep(SecurityElement child) : base(child) { }

    #region Properties

    public int NumberOfRequiredDrops { get { return m_NumberOfRequiredDrops; } }

    #endregion

    #region Initialization

    protected override void LoadStep(SecurityElement child) {
        base.LoadStep(child);

        if (null != child) {
            if (child.Attributes.Contains(FOOD_COLORING_INSTRUCTION_TAG)) { m_FoodColoringInstruction = child.Attribute(FOOD_COLORING_INSTRUCTION_TAG); }
            if (child.Attributes.Contains(FOOD_COLORING_INGREDIENT_TAG)) { m_FoodColoringIngredient = child.Attribute(FOOD_COLORING_INGREDIENT_TAG); }
            // int.Parse throws on text that is not an integer. A missing attribute leaves the
            // count at 0, so the first drop already meets it.
            if (child.Attributes.Contains(NUMBER_OF_REQUIRED_DROPS_TAG)) { m_NumberOfRequiredDrops = int.Parse(child.Attribute(NUMBER_OF_REQUIRED_DROPS_TAG)); }
        }
	}

	#endregion

	#region Public Functions

	public override string GetInstruction() {

		string instructionText = string.Empty;

		//get the string with localization to use it in fctn GetIngredientText() and GetInstruction() 
		if(!string.IsNullOrEmpty(GetFoodColoringName()) && !string.IsNullOrEmpty(m_FoodColoringInstruction)) {
            instructionText = LocalizationManager.Instance.GetLocalizedString(m_FoodColoringInstruction);
            // The localized instruction must contain a {0} slot, which receives the bolded,
            // localized name of the selected color; with no color added, the result is empty.
            instructionText = string.Format(instructionText, SetTextToBold(GetSelectedItemText()));
        } 
		

		return instructionText;
    }

	public override string GetIngredientText()
    {
        string instructionText = string.Empty;

		//get the string with localization to use it in fctn GetIngredientText() and GetInstruction() 
		if(!string.IsNullOrEmpty(m_FoodColoringIngredient) && m_AddedItems.Count > 0) {
			int item	= 0;
			foreach(KeyValuePair<string, float> ingredient in m_AddedItems) {
					instructionText += LocalizationManager.Instance.GetLocalizedString(BakingUtils.AssetNameToEnum(ingredient.Key));
				item++;
				if(item < m_AddedItems.Count) {
					instructionText += ", ";
				}
			}
			instructionText = SetTextToBold(instructionText);
			instructionText = string.Format(LocalizationManager.Instance.GetLocalizedString(m_FoodColoringIngredient), instructionText);
        } 
		
		//adding "bullet point"
		if(!string.IsNullOrEmpty(instructionText)) {
			instructionText = "• " + instructionText;
		}


		return instructionText;
    }

	public string GetSelectedItemText() {
		string itemName = GetFoodColoringName();

		return (!string.IsNullOrEmpty(itemName)) ? LocalizationManager.Instance.GetLocalizedString(BakingUtils.AssetNameToEnum(itemName)) : string.Empty;
	}

	/// <summary>
	/// Takes the first key AddedItems enumerates, or null when nothing has been added yet.
	/// </summary>
	private string GetFoodColoringName() {
		foreach(string foodColoring in AddedItems.Keys) {
			return foodColoring;
		}
		return null;
	}

	#endregion

}
