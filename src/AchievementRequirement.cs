/*
 * Holds one requirement's type, value and icon path, read from a Requirement element's attributes.
 * It also carries a completed flag that Achievement sets in memory. Subclasses named by a
 * classType attribute can override LoadRequirementAttributes to read more attributes.
 */
using System;
using System.Security;
using System.Security.Cryptography;

public class AchievementRequirement
{
	protected const string TYPE_GENERIC_ATTRIBUTE = "type";
	protected const string VALUE_ATTRIBUTE = "value";
	protected const string ICON_PATH_ATTRIBUTE = "iconPath";

	protected bool	m_IsCompleted	= false;
	protected string	m_Type			= string.Empty;
	protected string	m_Value			= string.Empty;
	protected string	m_IconPath		= string.Empty;

	//
	//	Public
	//
	public AchievementRequirement( SecurityElement requirementElement )
	{
		LoadRequirementAttributes( requirementElement );
	}//end constructor

	#region Public Accessors
	public string Type
	{
		get { return m_Type; }
	}
	
	public string Value
	{
		get { return m_Value; }
	}

	public string IconPath
	{
		get { return m_IconPath; }
	}

	public bool IsCompleted
	{
		get { return m_IsCompleted; }
		// Nothing saves this flag, so every new instance starts incomplete.
		set	{ m_IsCompleted = value; }
	}
	#endregion

	//
	//	Protected
	//
	protected virtual void LoadRequirementAttributes( SecurityElement requirementElement ) 
	{
		// Missing attributes keep their empty-string defaults, and Type and Value together form
		// the key Achievement matches on.
		if( requirementElement != null )
		{
			if( requirementElement.Attributes.ContainsKey( TYPE_GENERIC_ATTRIBUTE ) )
				m_Type = requirementElement.Attribute( TYPE_GENERIC_ATTRIBUTE );
			
			if( requirementElement.Attributes.ContainsKey( VALUE_ATTRIBUTE ) )
				m_Value = requirementElement.Attribute( VALUE_ATTRIBUTE );
			
			if( requirementElement.Attributes.ContainsKey( ICON_PATH_ATTRIBUTE ) )
				m_IconPath = requirementElement.Attribute( ICON_PATH_ATTRIBUTE );
		}
	}

}//end AchievementRequirement
