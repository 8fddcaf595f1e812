using System.Collections.Generic;
using BakingDataManagement;
using BakingEnums;
using BakingParameters;
using UnityEngine;

/// <summary>
/// A bowl of a recipe: it holds quantities of ingredients and drops of food colouring, and shows them through its
/// content controller: the levels are the volumes of its liquids and of its solids over the bowl's capacity (in
/// millilitres), the tint the food colouring's when there is some, else the ingredients' colours mixed by volume; each
/// whole unit of an ingredient poured in shows as its special ingredient when it has one. Ingredients are dragged
/// over its dragging zone (or near its add anchor) and poured at its add anchor; another bowl pours into it at its
/// transfer anchor. It tells its observers of each ingredient added but for transfers between bowls.
/// </summary>
public class Bowl : GenericBowl
{
	#region Fields
	public Transform m_AddIngredientAnchor;
	public Collider m_DraggingZone;

	[SerializeField]
	protected Transform m_TransferAnchor;
	[SerializeField]
	protected float m_Capacity = 1000.0f;

	private Dictionary<string, float> m_Ingredients = new Dictionary<string, float>();
	private Dictionary<string, float> m_FoodColoringIngredients = new Dictionary<string, float>();
	#endregion

	#region Properties
	public Transform TransferAnchor
	{
		get { return m_TransferAnchor; }
	}

	/// <summary>
	/// The quantities of the ingredients in the bowl.
	/// </summary>
	public Dictionary<string, float> CurrentIngredientsInBowl
	{
		get { return m_Ingredients; }
	}

	/// <summary>
	/// The drops of each food colouring in the bowl.
	/// </summary>
	public Dictionary<string, float> FoodColoringIngredients
	{
		get { return m_FoodColoringIngredients; }
	}

	/// <summary>
	/// Whether the bowl is pouring its content into another bowl.
	/// </summary>
	public bool IsTransfering { get; set; }

	/// <summary>
	/// The sub container being filled (see BowlContentController).
	/// </summary>
	public int SubContainerIndex
	{
		get { return m_BowlContentController != null ? m_BowlContentController.SubContainerIndex : 0; }
		set
		{
			if (m_BowlContentController != null)
			{
				m_BowlContentController.SubContainerIndex = value;
			}
		}
	}

	/// <summary>
	/// What pours the bowl into another, when it can be poured.
	/// </summary>
	public BowlTransferController BowlTransferController
	{
		get { return GetComponent<BowlTransferController>(); }
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		if (m_BowlContentController == null)
		{
			m_BowlContentController = GetComponentInChildren<BowlContentController>();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Adds the quantity of the ingredient (a negative one takes it out; an ingredient left with none is gone).
	/// </summary>
	public virtual void AddIngredient(string ingredientType, float quantity, bool isTransfer = false)
	{
		float held;
		m_Ingredients.TryGetValue(ingredientType, out held);
		AddQuantity(m_Ingredients, ingredientType, quantity);
		UpdateContent();
		if (!isTransfer)
		{
			// Each whole unit poured in shows as the ingredient's special ingredient, when it has one.
			int units = Mathf.FloorToInt(held + quantity) - Mathf.FloorToInt(held);
			if (units > 0)
			{
				AddSpecialIngredient(ingredientType, units, true);
			}
			NotifyObservers(ingredientType);
		}
	}

	public virtual void AddFoodColoring(string ingredientName, float quantity)
	{
		AddQuantity(m_FoodColoringIngredients, ingredientName, quantity);
		UpdateContent();
	}

	public void ClearFoodColoring()
	{
		m_FoodColoringIngredients.Clear();
		UpdateContent();
	}

	/// <summary>
	/// The food colourings' colours mixed by their drops; white without food colouring.
	/// </summary>
	public Color GetAverageTint()
	{
		return ContentMixer.Mix(Weigh(m_FoodColoringIngredients, false));
	}

	/// <summary>
	/// Shows the content as the bowl holds it.
	/// </summary>
	public void UpdateContent()
	{
		if (m_BowlContentController == null)
		{
			return;
		}
		float liquidVolume = 0f;
		float solidVolume = 0f;
		foreach (KeyValuePair<string, float> ingredient in m_Ingredients)
		{
			Ingredient definition;
			if (RecipeManager.Instance.Ingredients.TryGetValue(ingredient.Key, out definition) && definition.Category == eIngredientCategory.LIQUID)
			{
				liquidVolume += IngredientParameters.GetVolume(ingredient.Key, ingredient.Value);
			}
			else
			{
				solidVolume += IngredientParameters.GetVolume(ingredient.Key, ingredient.Value);
			}
		}
		Color tint = m_FoodColoringIngredients.Count > 0 ? GetAverageTint() : ContentMixer.Mix(Weigh(m_Ingredients, true));
		m_BowlContentController.UpdateContentAverageTint(m_Capacity > 0f ? liquidVolume / m_Capacity : 0f, m_Capacity > 0f ? solidVolume / m_Capacity : 0f, tint);
	}

	/// <summary>
	/// Empties the bowl.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		m_Ingredients.Clear();
		m_FoodColoringIngredients.Clear();
		if (m_BowlContentController != null)
		{
			m_BowlContentController.Reset();
		}
		UpdateContent();
	}

	/// <summary>
	/// Takes the content of the bowl it copies.
	/// </summary>
	public override void Copy()
	{
		base.Copy();
		Bowl source = string.IsNullOrEmpty(m_CopyFromID) ? null : RecipeManager.Instance.GetRecipeItem(m_CopyFromID) as Bowl;
		if (source != null)
		{
			m_Ingredients = new Dictionary<string, float>(source.m_Ingredients);
			m_FoodColoringIngredients = new Dictionary<string, float>(source.m_FoodColoringIngredients);
			UpdateContent();
		}
	}

	/// <summary>
	/// Adds count of the ingredient's special ingredients (see BowlContentController), shown or hidden.
	/// </summary>
	public void AddSpecialIngredient(string ingredientType, int count, bool show)
	{
		if (m_BowlContentController != null)
		{
			m_BowlContentController.AddSpecialIngredient(ingredientType, count, show);
		}
	}

	public void ShowSpecialIngredients()
	{
		if (m_BowlContentController != null)
		{
			m_BowlContentController.ShowSpecialIngredients();
		}
	}

	/// <summary>
	/// Replaces the content with a copy of the other bowl's: its ingredients, food colouring and special ingredients,
	/// which stay hidden until ShowSpecialIngredients.
	/// </summary>
	public void CopyContentFrom(Bowl source)
	{
		m_Ingredients = new Dictionary<string, float>(source.m_Ingredients);
		m_FoodColoringIngredients = new Dictionary<string, float>(source.m_FoodColoringIngredients);
		if (m_BowlContentController != null && source.m_BowlContentController != null)
		{
			m_BowlContentController.Reset();
			foreach (KeyValuePair<string, List<SpecialIngredient>> specialIngredients in source.m_BowlContentController.SpecialIngredients)
			{
				AddSpecialIngredient(specialIngredients.Key, specialIngredients.Value.Count, false);
			}
		}
		UpdateContent();
	}

	/// <summary>
	/// The colour the content shows: the food colouring's when there is some, else the ingredients' mixed by volume.
	/// </summary>
	public Color GetContentTint()
	{
		return m_FoodColoringIngredients.Count > 0 ? GetAverageTint() : ContentMixer.Mix(Weigh(m_Ingredients, true));
	}
	#endregion

	#region Private Methods
	private static void AddQuantity(Dictionary<string, float> quantities, string type, float quantity)
	{
		float held;
		quantities.TryGetValue(type, out held);
		if (held + quantity > 0f)
		{
			quantities[type] = held + quantity;
		}
		else
		{
			quantities.Remove(type);
		}
	}

	/// <summary>
	/// The colours of the quantities' ingredients, weighted by volume or by quantity.
	/// </summary>
	private static List<KeyValuePair<Color, float>> Weigh(Dictionary<string, float> quantities, bool byVolume)
	{
		List<KeyValuePair<Color, float>> weighted = new List<KeyValuePair<Color, float>>();
		foreach (KeyValuePair<string, float> quantity in quantities)
		{
			weighted.Add(new KeyValuePair<Color, float>(IngredientParameters.GetColor(quantity.Key), byVolume ? IngredientParameters.GetVolume(quantity.Key, quantity.Value) : quantity.Value));
		}
		return weighted;
	}
	#endregion
}
