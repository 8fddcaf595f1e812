using BakingEnums;

/// <summary>
/// An amount of one ingredient in a recipe: its type, quantity and unit.
/// </summary>
public class RecipeIngredient
{
	#region Fields
	private string m_IngredientType;
	private float m_Quantity;
	private float m_InitialQuantity;
	private eIngredientUnit m_QuantityUnit;
	#endregion

	#region Constructor
	public RecipeIngredient(string ingredientType, float quantity, eIngredientUnit unit)
	{
		m_IngredientType = ingredientType;
		m_Quantity = quantity;
		m_InitialQuantity = quantity;
		m_QuantityUnit = unit;
	}
	#endregion

	#region Properties
	public string IngredientType
	{
		get { return m_IngredientType; }
	}

	public float Quantity
	{
		get { return m_Quantity; }
		set { m_Quantity = value; }
	}

	/// <summary>
	/// The quantity the ingredient was made with.
	/// </summary>
	public float InitialQuantity
	{
		get { return m_InitialQuantity; }
	}

	public eIngredientUnit QuantityUnit
	{
		get { return m_QuantityUnit; }
	}
	#endregion

	#region Public Methods
	public void AddQuantity(float quantity)
	{
		m_Quantity += quantity;
	}

	public void RemoveQuantity(float quantity)
	{
		m_Quantity -= quantity;
	}
	#endregion
}
