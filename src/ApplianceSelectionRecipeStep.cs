/*
 * Reads an appliance-selection step from a SecurityElement node. After the base step parsing, two
 * optional boolean attributes decide whether the chosen appliance is kept as a persistent tool and
 * whether it is hidden once it has been selected. Both stay false when the attribute, or the whole
 * attribute table, is absent.
 */
using System.Security;

public class ApplianceSelectionRecipeStep : RecipeStep
{
	protected const string ADD_AS_PERSISTENT_OBJECT_ATTRIBUTE = "addAsPersistentObject";
	protected const string HIDE_APPLIANCE_AFTER_SELECTION = "hideApplianceAfterSelection";
	
	// Properties //
	protected bool m_AddAsPersistentObject;
	protected bool m_HideApplianceAfterSelection;

	public bool AddAsPersistentObject
	{
		get { return m_AddAsPersistentObject; }
	}
	
	public bool HideApplianceAfterSelection
	{
		get { return m_HideApplianceAfterSelection; }
	}

	public ApplianceSelectionRecipeStep(SecurityElement child) : base(child)
	{	
	}
	
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		
		if(child.Attributes != null)
		{
			if(child.Attributes.ContainsKey(ADD_AS_PERSISTENT_OBJECT_ATTRIBUTE))
			{
				// bool.Parse accepts only "true" or "false" in any letter case, and any other text
				// throws a FormatException.
				m_AddAsPersistentObject = bool.Parse(child.Attribute(ADD_AS_PERSISTENT_OBJECT_ATTRIBUTE));
			}
			
			if(child.Attributes.ContainsKey(HIDE_APPLIANCE_AFTER_SELECTION))
			{
				m_HideApplianceAfterSelection = bool.Parse(child.Attribute(HIDE_APPLIANCE_AFTER_SELECTION));
			}
		}
	}
}
