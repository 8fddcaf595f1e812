/*
 * A recipe step read from a SecurityElement manifest node, adding one flag that says whether
 * dipping uses an appliance. LoadStep reads the base step data first and then the optional
 * attribute.
 */
using System.Security;

/// <summary>
/// Recipe step specific to a dipping step. 
/// Derived from:
///		../Scripts/RecipeStep.cs
/// </summary>
public class DippingRecipeStep : RecipeStep
{
    /// <summary>
    /// Attribute name to read from the data.
    /// </summary>
    public const string USE_APPLIANCE_ATTRIBUTE_KEY = "useApplianceForDipping";

#region PROPERTIES	

    /// <summary>
    /// Stays false when the attribute is absent or the node has no attributes.
    /// </summary>
    protected bool m_UseApplianceForDipping = false;
	/// <summary>
	/// Gets a value indicating whether the step use applience for dipping.
	/// </summary>
	/// <value><c>true</c> if use applience for dipping; otherwise, <c>false</c>.</value>
	public bool UseApplianceForDipping
	{
		get {return m_UseApplianceForDipping;}
	}

	#endregion

#region PUBLIC_METHODS

	/// <summary>
	/// Create a new instance of DippingRecipeStep.
	/// </summary>
	public DippingRecipeStep(SecurityElement child) : base(child)
    {  }

	#endregion

	/// <summary>
	/// Load the step from the recipe manifest.
	/// </summary>
	/// <param name="child">SecurityElement containing the default data for this step.</param>
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);

		if (child.Attributes != null && child.Attributes.ContainsKey(USE_APPLIANCE_ATTRIBUTE_KEY))
		{
			// bool.Parse accepts "true" or "false" in any letter case and throws FormatException
			// on any other text.
			m_UseApplianceForDipping = bool.Parse(child.Attribute(USE_APPLIANCE_ATTRIBUTE_KEY));
		}
	}
}
