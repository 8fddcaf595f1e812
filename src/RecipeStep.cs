using System.Collections.Generic;
using System.Security;

/// <summary>
/// A step of a recipe, read from its element of the recipe file:
/// &lt;Step type="SandwichSplitRecipeStep" nickName="Split" scene="SandwichSplitStep"&gt;&lt;StepComponent id="Bread" tag="TargetItem"/&gt;&lt;/Step&gt;.
/// type is the step's class, scene the flow action that opens its view, specialOrderType (optional) the type of
/// the special order requests that the step fulfils, and each StepComponent a recipe
/// component that the step uses, with the tag its view finds it by. Subclasses read their own attributes in LoadStep.
/// </summary>
public class RecipeStep
{
	#region Fields
	public const string STEP_COMPONENT_TAG = "StepComponent";

	protected string m_StepSceneName;
	protected string m_StepNickName;
	protected string m_SpecialOrderType;
	protected Dictionary<string, string> m_StepComponents = new Dictionary<string, string>();
	protected Dictionary<string, object> m_StepParameters;
	#endregion

	#region Constructor
	public RecipeStep(SecurityElement child)
	{
		LoadStep(child);
	}
	#endregion

	#region Properties
	/// <summary>
	/// The flow action that opens the step's view.
	/// </summary>
	public string StepSceneName
	{
		get { return m_StepSceneName; }
	}

	public string StepNickName
	{
		get { return m_StepNickName; }
	}

	/// <summary>
	/// The type of the special order requests that the step fulfils (an item category's type), if any.
	/// </summary>
	public string SpecialOrderType
	{
		get { return m_SpecialOrderType; }
	}

	/// <summary>
	/// The IDs of the recipe components the step uses, with their tags.
	/// </summary>
	public Dictionary<string, string> StepComponents
	{
		get { return m_StepComponents; }
	}

	/// <summary>
	/// The parameters the step was reached with.
	/// </summary>
	public Dictionary<string, object> StepParameters
	{
		get { return m_StepParameters; }
		set { m_StepParameters = value; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Whether the step is to be made; the recipe manager passes over a step that answers no.
	/// </summary>
	public virtual bool AreRequirementsMet()
	{
		return true;
	}

	/// <summary>
	/// Whether going back passes over this step to the one before.
	/// </summary>
	public virtual bool ShouldSkipStepOnPrevious()
	{
		return false;
	}
	#endregion

	#region Protected Methods
	protected virtual void LoadStep(SecurityElement child)
	{
		m_StepSceneName = child.Attribute("scene");
		m_StepNickName = child.Attribute("nickName");
		m_SpecialOrderType = child.Attribute("specialOrderType");
		if (child.Children != null)
		{
			foreach (SecurityElement element in child.Children)
			{
				if (element.Tag == STEP_COMPONENT_TAG)
				{
					m_StepComponents[element.Attribute("id")] = element.Attribute("tag");
				}
			}
		}
	}
	#endregion
}
