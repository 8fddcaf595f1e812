using System.Collections.Generic;
using System.Security;

/// <summary>
/// A step in which one bowl's content is poured into another: it records what the transfer added to the destination
/// bowl (ingredients, food colouring) and took out of the source bowl, and whether the transfer is the step's last
/// (attribute finalTransfer, true when not given): the step ends by itself once its last transfer is over.
/// </summary>
public class BowlTransferRecipeStep : RecipeStep
{
	#region Fields
	public const string FINAL_TRANSFER_ATTRIBUTE_KEY = "finalTransfer";

	protected Dictionary<string, float> m_AddedIngredientsToBowl = new Dictionary<string, float>();
	protected Dictionary<string, float> m_RemovedIngredientsFromBowl = new Dictionary<string, float>();
	protected Dictionary<string, float> m_AddedFoodColoringToBowl = new Dictionary<string, float>();
	protected bool m_FinalBowlTransferInStep;
	#endregion

	#region Constructor
	public BowlTransferRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion

	#region Properties
	public Dictionary<string, float> AddedIngredientsToBowl
	{
		get { return m_AddedIngredientsToBowl; }
	}

	/// <summary>
	/// The quantities taken out of the source bowl, negative.
	/// </summary>
	public Dictionary<string, float> RemovedIngredientsFromBowl
	{
		get { return m_RemovedIngredientsFromBowl; }
	}

	public Dictionary<string, float> AddedFoodColoringToBowl
	{
		get { return m_AddedFoodColoringToBowl; }
	}

	public bool FinalBowlTransferInStep
	{
		get { return m_FinalBowlTransferInStep; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Adds the quantity of the ingredient to those of the record.
	/// </summary>
	public void AddIngredient(Dictionary<string, float> ingredients, string ingredientType, float quantity)
	{
		float recorded;
		ingredients.TryGetValue(ingredientType, out recorded);
		ingredients[ingredientType] = recorded + quantity;
	}
	#endregion

	#region Protected Methods
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);

		m_FinalBowlTransferInStep = ReadBool(child, FINAL_TRANSFER_ATTRIBUTE_KEY, true);
	}
	#endregion
}
