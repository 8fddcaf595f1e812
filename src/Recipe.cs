using System;
using System.Collections.Generic;
using System.Security;
using BakingEnums;
using UnityEngine;

/// <summary>
/// A recipe read from its file under Resources (XML/Recipes/&lt;name&gt;):
/// &lt;Recipe&gt;&lt;Components&gt;&lt;Component .../&gt;&lt;/Components&gt;&lt;Steps&gt;&lt;Step .../&gt;&lt;/Steps&gt;&lt;/Recipe&gt;
/// (see RecipeComponent and RecipeStep for the elements), with the special order on offer for it and whether the
/// player has yet to finish it once.
/// </summary>
public class Recipe
{
	#region Fields
	private const string COMPONENT_TAG = "Component";
	private const string STEP_TAG = "Step";
	private const string TYPE_ATTRIBUTE = "type";
	private const string FIRST_TIME_SAVE_KEY = "{0}_FIRST_TIME_USER_EXPERIENCE";

	private string m_RecipeName;
	private List<RecipeStep> m_RecipeSteps = new List<RecipeStep>();
	private Dictionary<eComponentTypes, Dictionary<string, RecipeComponent>> m_Components = new Dictionary<eComponentTypes, Dictionary<string, RecipeComponent>>();
	private SpecialOrder m_CurrentSpecialOrder;
	private Dictionary<string, string> m_SelectedAppliances = new Dictionary<string, string>();
	#endregion

	#region Constructor
	public Recipe(string recipeName, string recipePath)
	{
		m_RecipeName = recipeName;
		m_CurrentSpecialOrder = SpecialOrderManager.Instance.SpecialOrders.Find(order => order.Recipe == recipeName);

		TextAsset file = Resources.Load(recipePath) as TextAsset;
		if (file == null)
		{
			Debug.LogError("Recipe: no recipe file " + recipePath);
			return;
		}

		Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
		parser.LoadXml(file.text);
		SecurityElement root = parser.ToXml();
		foreach (SecurityElement element in root.GetElementsByTagName(COMPONENT_TAG))
		{
			RecipeComponent component = new RecipeComponent(element);
			if (!m_Components.ContainsKey(component.ComponentType))
			{
				m_Components.Add(component.ComponentType, new Dictionary<string, RecipeComponent>());
			}
			m_Components[component.ComponentType].Add(component.ID, component);
		}

		foreach (SecurityElement element in root.GetElementsByTagName(STEP_TAG))
		{
			RecipeStep step = (RecipeStep)Activator.CreateInstance(Type.GetType(element.Attribute(TYPE_ATTRIBUTE), true), element);
			step.StepIndex = m_RecipeSteps.Count;
			m_RecipeSteps.Add(step);
		}
	}
	#endregion

	#region Properties
	public string RecipeName
	{
		get { return m_RecipeName; }
	}

	public int NbRecipeSteps
	{
		get { return m_RecipeSteps.Count; }
	}

	/// <summary>
	/// The recipe's components by type and ID.
	/// </summary>
	public Dictionary<eComponentTypes, Dictionary<string, RecipeComponent>> Components
	{
		get { return m_Components; }
	}

	/// <summary>
	/// The special order on offer for this recipe, or null.
	/// </summary>
	public SpecialOrder CurrentSpecialOrder
	{
		get { return m_CurrentSpecialOrder; }
	}

	/// <summary>
	/// The appliance the player picked for each appliance type.
	/// </summary>
	public Dictionary<string, string> SelectedAppliances
	{
		get { return m_SelectedAppliances; }
	}

	/// <summary>
	/// Whether the player has yet to finish this recipe once; saved.
	/// </summary>
	public bool IsFirstTimeUserExperience
	{
		get { return SaveManager.Instance.Load(string.Format(FIRST_TIME_SAVE_KEY, m_RecipeName), true); }
		set { SaveManager.Instance.Save(string.Format(FIRST_TIME_SAVE_KEY, m_RecipeName), value); }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The step at the index, or null past either end.
	/// </summary>
	public RecipeStep GetRecipeStep(int index)
	{
		return index >= 0 && index < m_RecipeSteps.Count ? m_RecipeSteps[index] : null;
	}

	/// <summary>
	/// The step of the nick name, or null.
	/// </summary>
	public RecipeStep GetRecipeStep(string stepNickName)
	{
		return m_RecipeSteps.Find(step => step.StepNickName == stepNickName);
	}

	/// <summary>
	/// Swaps the places of the two steps of the nick names, when the recipe has both.
	/// </summary>
	public void SwitchRecipeStepOrder(string firstStepNickName, string secondStepNickName)
	{
		int first = m_RecipeSteps.FindIndex(step => step.StepNickName == firstStepNickName);
		int second = m_RecipeSteps.FindIndex(step => step.StepNickName == secondStepNickName);
		if (first >= 0 && second >= 0)
		{
			RecipeStep step = m_RecipeSteps[first];
			m_RecipeSteps[first] = m_RecipeSteps[second];
			m_RecipeSteps[second] = step;
			m_RecipeSteps[first].StepIndex = first;
			step.StepIndex = second;
		}
	}

	/// <summary>
	/// Takes the step of the nick name out of the recipe, when it has it; the steps after it move up.
	/// </summary>
	public void RemoveRecipeStep(string stepNickName)
	{
		int index = m_RecipeSteps.FindIndex(step => step.StepNickName == stepNickName);
		if (index >= 0)
		{
			m_RecipeSteps.RemoveAt(index);
			for (int i = index; i < m_RecipeSteps.Count; i++)
			{
				m_RecipeSteps[i].StepIndex = i;
			}
		}
	}
	#endregion
}
