using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the content of a bowl in its sub containers (one BowlContent each, as muffin cups): the content goes to the
/// current sub container, which the bowl moves on as it fills them one after the other. It also shows the bowl's special
/// ingredients: for each unit of an ingredient that has one, an object of its own (SpecialIngredient/&lt;type&gt;), laid
/// at the bottom of the content; its added and removed events tell of each (the layer controllers stack them).
/// </summary>
public class BowlContentController : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected List<BowlContent> m_BowlContents = new List<BowlContent>();

	private int m_SubContainerIndex;

	private const string SPECIAL_INGREDIENT_PATH = "SpecialIngredient";

	public System.Action<SpecialIngredient> m_OnSpecialIngredientAdded;
	public System.Action<SpecialIngredient> m_OnSpecialIngredientRemoved;

	private Dictionary<string, List<SpecialIngredient>> m_SpecialIngredients = new Dictionary<string, List<SpecialIngredient>>();
	#endregion

	#region Properties
	/// <summary>
	/// The index of the sub container being filled, kept within the sub containers.
	/// </summary>
	public int SubContainerIndex
	{
		get { return m_SubContainerIndex; }
		set { m_SubContainerIndex = Mathf.Clamp(value, 0, Mathf.Max(0, m_BowlContents.Count - 1)); }
	}

	/// <summary>
	/// The sub container being filled; null for a bowl that shows no content.
	/// </summary>
	public BowlContent CurrentBowlContent
	{
		get { return m_SubContainerIndex < m_BowlContents.Count ? m_BowlContents[m_SubContainerIndex] : null; }
	}

	/// <summary>
	/// The special ingredients shown, by ingredient type, in the order they were added.
	/// </summary>
	public Dictionary<string, List<SpecialIngredient>> SpecialIngredients
	{
		get { return m_SpecialIngredients; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the content in the current sub container.
	/// </summary>
	public virtual void UpdateContent(float fillRatio, Color tint)
	{
		if (CurrentBowlContent != null)
		{
			CurrentBowlContent.UpdateContent(fillRatio, tint);
		}
	}

	public Vector3 GetBottomPosition()
	{
		return CurrentBowlContent != null ? CurrentBowlContent.GetBottomPosition() : transform.position;
	}

	/// <summary>
	/// Shows the content in the current sub container, from the shares of the bowl its liquids and solids fill.
	/// </summary>
	public virtual void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color tint)
	{
		if (CurrentBowlContent != null)
		{
			CurrentBowlContent.UpdateContentAverageTint(liquidRatio, solidRatio, tint);
		}
	}

	/// <summary>
	/// Adds count special ingredients of the type, shown or hidden (until ShowSpecialIngredients); nothing for a type
	/// that has none.
	/// </summary>
	public void AddSpecialIngredient(string ingredientType, int count, bool show)
	{
		for (int i = 0; i < count; i++)
		{
			SpecialIngredient specialIngredient = LoadSpecialIngredient(ingredientType);
			if (specialIngredient == null)
			{
				return;
			}
			List<SpecialIngredient> specialIngredients;
			if (!m_SpecialIngredients.TryGetValue(ingredientType, out specialIngredients))
			{
				specialIngredients = new List<SpecialIngredient>();
				m_SpecialIngredients.Add(ingredientType, specialIngredients);
			}
			specialIngredients.Add(specialIngredient);
			PositionSpecialIngredient(specialIngredient);
			specialIngredient.gameObject.SetActive(show);
			if (m_OnSpecialIngredientAdded != null)
			{
				m_OnSpecialIngredientAdded(specialIngredient);
			}
		}
	}

	public void ShowSpecialIngredients()
	{
		foreach (List<SpecialIngredient> specialIngredients in m_SpecialIngredients.Values)
		{
			specialIngredients.ForEach(specialIngredient => specialIngredient.Show());
		}
	}

	/// <summary>
	/// Takes the special ingredients away.
	/// </summary>
	public virtual void Reset()
	{
		foreach (List<SpecialIngredient> specialIngredients in m_SpecialIngredients.Values)
		{
			foreach (SpecialIngredient specialIngredient in specialIngredients)
			{
				if (m_OnSpecialIngredientRemoved != null)
				{
					m_OnSpecialIngredientRemoved(specialIngredient);
				}
				Destroy(specialIngredient.gameObject);
			}
		}
		m_SpecialIngredients.Clear();
	}
	#endregion

	#region Protected Methods
	protected virtual SpecialIngredient LoadSpecialIngredient(string ingredientType)
	{
		return RecipeAssetsLoader.LoadAssetItem<SpecialIngredient>(ingredientType, SPECIAL_INGREDIENT_PATH);
	}

	/// <summary>
	/// Lays the special ingredient at the bottom of the content.
	/// </summary>
	protected virtual void PositionSpecialIngredient(SpecialIngredient specialIngredient)
	{
		specialIngredient.transform.parent = CurrentBowlContent != null ? CurrentBowlContent.transform : transform;
		specialIngredient.transform.position = GetBottomPosition();
	}
	#endregion
}
