using System;
using System.Collections.Generic;
using BakingEnums;

/// <summary>
/// An ingredient of the ingredients file: its name, whether it comes as a single item, and its attributes
/// (category, unitToMl: the millilitres one unit of it holds, color: the RRGGBB colour it gives a bowl's content).
/// </summary>
public class Ingredient
{
	#region Fields
	private const string CATEGORY_ATTRIBUTE = "category";
	private const string UNIT_TO_ML_ATTRIBUTE = "unitToMl";
	private const string COLOR_ATTRIBUTE = "color";
	private const float DEFAULT_UNIT_TO_ML = 50.0f;

	private string m_Name;
	private Dictionary<string, string> m_Attributes;
	private bool m_IsSingleItem;
	#endregion

	#region Constructor
	public Ingredient(string name, Dictionary<string, string> attributes, bool isSingleItem)
	{
		m_Name = name;
		m_Attributes = attributes;
		m_IsSingleItem = isSingleItem;
	}
	#endregion

	#region Properties
	public bool IsSingleItem
	{
		get { return m_IsSingleItem; }
	}

	public float UnitToMl
	{
		get
		{
			string value;
			return m_Attributes.TryGetValue(UNIT_TO_ML_ATTRIBUTE, out value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : DEFAULT_UNIT_TO_ML;
		}
	}

	/// <summary>
	/// The colour the ingredient gives a bowl's content; white when it names none.
	/// </summary>
	public UnityEngine.Color Color
	{
		get
		{
			string value;
			return m_Attributes.TryGetValue(COLOR_ATTRIBUTE, out value) ? ColorExtensions.FromHex(value) : UnityEngine.Color.white;
		}
	}

	/// <summary>
	/// The ingredient's category; null when it names none.
	/// </summary>
	public eIngredientCategory? Category
	{
		get
		{
			string value;
			return m_Attributes.TryGetValue(CATEGORY_ATTRIBUTE, out value) ? (eIngredientCategory?)Enum.Parse(typeof(eIngredientCategory), value) : null;
		}
	}
	#endregion
}
