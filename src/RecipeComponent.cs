using System;
using System.Security;
using BakingEnums;

/// <summary>
/// An object that a recipe uses, as its recipe file lists it:
/// &lt;Component id="Bowl" type="BOWL" prefab="MixingBowl" copyFrom="" unloadStep="2"/&gt;. The recipe manager
/// creates it from the prefab in the folder of its type and drops it when the step of index unloadStep ends.
/// </summary>
public class RecipeComponent
{
	#region Fields
	private string m_ID;
	private eComponentTypes m_ComponentType;
	private string m_PrefabName;
	private string m_CopyFrom;
	private int m_UnloadRecipeStepIndex = -1;
	#endregion

	#region Constructor
	public RecipeComponent(SecurityElement element)
	{
		m_ID = element.Attribute("id");
		m_ComponentType = (eComponentTypes)Enum.Parse(typeof(eComponentTypes), element.Attribute("type"));
		m_PrefabName = element.Attribute("prefab") ?? m_ID;
		m_CopyFrom = element.Attribute("copyFrom") ?? string.Empty;
		if (element.Attribute("unloadStep") != null)
		{
			m_UnloadRecipeStepIndex = int.Parse(element.Attribute("unloadStep"));
		}
	}
	#endregion

	#region Properties
	public string ID
	{
		get { return m_ID; }
	}

	public eComponentTypes ComponentType
	{
		get { return m_ComponentType; }
	}

	public string PrefabName
	{
		get { return m_PrefabName; }
	}

	public string CopyFrom
	{
		get { return m_CopyFrom; }
	}

	/// <summary>
	/// The index of the step after which the component is dropped; -1 keeps it to the end of the recipe.
	/// </summary>
	public int UnloadRecipeStepIndex
	{
		get { return m_UnloadRecipeStepIndex; }
	}
	#endregion
}
