using UnityEngine;

// This hides the property from the inspector regardless if its public or private.
// Good for things like getting/setting which still need to be serialized for rendering.
public class LandanoHideInInspectorAttribute : PropertyAttribute { }

// Use this custom attribute if you prefer to have a Unity Editor
// property display a different display name than the name intended in the script.
public class DisplayNameAttribute : PropertyAttribute 
{
	private readonly string m_DisplayName;
	
	public string DisplayName { get { return m_DisplayName;} }
	
	public DisplayNameAttribute (string displayName)
	{
		m_DisplayName = displayName;
	}
}

public class NonNegativeAttribute : PropertyAttribute { }
