using UnityEngine;

using TelraTia.JsonUtilities;

/// <summary>
/// Manages access to the global configuration file and provides helper methods for easy value retrieval.
/// Recommendation: Set defaults for all options in code as well as in the file.
/// NOTE: All the GetValue methods return default values in case the configuration value is empty or other error occurs.
/// </summary>
/// NOTE: Make sure to add a function here calling the relative proper function in JSONFile in case you add support
/// for your value's type in JSONFile.
public class ConfigurationManager
{
	private const string CONFIGURATION_FILE_KEY = "Configurations";

	private static ConfigurationManager m_Instance;

	private JSONFile m_CurrentConfigFile;
	private JSONFile m_ConfigFile;
	private JSONFile m_CustomConfigFile; //< Used when pasting from/to JSON file, needed to allow resetting the UIInput
	private bool m_IsUsingCustomFile;

	public delegate void OnConfigManagerInitialized();
	public static OnConfigManagerInitialized m_OnConfigManagerInitialized = null;

	private ConfigurationManager()
	{
		// Use ScriptableObject to sidestep MonoBehaviour thread limitations for parsing JSON
		m_CustomConfigFile = ScriptableObject.CreateInstance<JSONFile>();
	}

	public static bool IsInstanceNull {
		get { return m_Instance == null;}
	}

	public static ConfigurationManager Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new ConfigurationManager();
			}
			return m_Instance;
		}
	}
	
	public bool IsUsingCustomFile
	{
		get {
			return m_IsUsingCustomFile;
		}
	}

	~ConfigurationManager()
	{
		m_Instance = null;
	}
	
	/// <summary>
	/// Starts the loading of the configuration file from the data server.
	/// </summary>
	public void Initialize()
	{
		m_ConfigFile = DataServerClient.Instance.GetJSONFileForKey(CONFIGURATION_FILE_KEY, DataServerCallback);
		m_CurrentConfigFile = m_ConfigFile;

		ResetCustomConfigFile();
	}

	/// <summary>
	/// Updates the content of the custom config file.
	/// </summary>
	/// <param name="json">Json.</param>
	public void UpdateCustomFile(string json)
	{
		m_CustomConfigFile.ParseFromString(json);
	}
	
	public void UseCustomConfigFile(bool useCustomConfigFile)
	{
		m_IsUsingCustomFile = useCustomConfigFile;
		if(useCustomConfigFile)
		{
			m_CurrentConfigFile = m_CustomConfigFile;
		}
		else
		{
			m_CurrentConfigFile = m_ConfigFile;
		}
	}
	
	public void ResetCustomConfigFile()
	{
		m_CustomConfigFile.ParseFromString(m_ConfigFile.ToJson(false));
	}
	
	/// <summary>
	/// Loads the specified string value from the configuration file.
	/// </summary>
	/// <returns>The string value.</returns>
	/// <param name="key">Key.</param>
	/// <param name="defaultValue">Default value.</param>
	public string GetStringValue(string key, string defaultValue = "")
	{
		// First, check if the field exists in the local configuration managers
		string value = m_CurrentConfigFile.GetStringValue(key, defaultValue);

		// Now try to get Swrve resources from our local cache
		if (SwrveComponent.Instance.SDK.Initialised && SwrveComponent.Instance.SDK.ResourceManager.UserResources != null)
		{
			value = SwrveComponent.Instance.SDK.ResourceManager.GetResourceAttribute(CONFIGURATION_FILE_KEY, key, value);
		}

		return value;
	}
	
	/// <summary>
	/// Loads the specified int value from the configuration file.
	/// </summary>
	/// <returns>The int value.</returns>
	/// <param name="key">Key.</param>
	/// <param name="defaultValue">Default value.</param>
	public int GetIntValue(string key, int defaultValue = 0)
	{
		int value = m_CurrentConfigFile.GetIntValue(key, defaultValue);

		// Now try to get Swrve resources from our local cache
		if (SwrveComponent.Instance.SDK.Initialised && SwrveComponent.Instance.SDK.ResourceManager.UserResources != null)
		{
			value = SwrveComponent.Instance.SDK.ResourceManager.GetResourceAttribute(CONFIGURATION_FILE_KEY, key, value);
		}

		return value;
	}

	/// <summary>
	/// Loads the specified float value from the configuration file.
	/// </summary>
	/// <returns>The float value.</returns>
	/// <param name="key">Key.</param>
	/// <param name="defaultValue">Default value.</param>
	public float GetFloatValue(string key, float defaultValue = 0f)
	{
		float value = m_CurrentConfigFile.GetFloatValue(key, defaultValue);

		// Now try to get Swrve resources from our local cache
		if (SwrveComponent.Instance.SDK.Initialised && SwrveComponent.Instance.SDK.ResourceManager.UserResources != null)
		{
			value = SwrveComponent.Instance.SDK.ResourceManager.GetResourceAttribute(CONFIGURATION_FILE_KEY, key, value);
		}

		return value;
	}

	/// <summary>
	/// Loads the specified bool value from the configuration file.
	/// </summary>
	/// <returns>The bool value.</returns>
	/// <param name="key">Key.</param>
	/// <param name="defaultValue">Default value.</param>
	public bool GetBoolValue(string key, bool defaultValue = false)
	{
		bool value = m_CurrentConfigFile.GetBoolValue(key, defaultValue);

		// Now try to get Swrve resources from our local cache
		if (SwrveComponent.Instance.SDK.Initialised && SwrveComponent.Instance.SDK.ResourceManager.UserResources != null)
		{
			value = SwrveComponent.Instance.SDK.ResourceManager.GetResourceAttribute(CONFIGURATION_FILE_KEY, key, value);
		}

		return value;
	}
	
	/// <summary>
	/// Loads the specified object value from the configuration file.
	/// </summary>
	/// <returns>The object value.</returns>
	/// <param name="key">Key.</param>
	/// <param name="defaultValue">Default value.</param>
	public object GetObjectValue(string key, object defaultValue = null)
	{
		return m_CurrentConfigFile.GetObjectValue(key, defaultValue);
	}

	#region Overrides
	
	public override string ToString ()
	{
		return m_CurrentConfigFile.ToJson(false);
	}

	#endregion
	
	
	
	#region Callbacks
	
	private void DataServerCallback(DataServerRequest r)
	{
		if(r.DidError == false && r.Data != null)
		{
			m_ConfigFile = null;
			m_ConfigFile = ScriptableObject.CreateInstance<JSONFile>();
			m_ConfigFile.ParseFromString(r.Data);
			m_CurrentConfigFile = m_ConfigFile;

			ResetCustomConfigFile();
		}
		
		if(m_OnConfigManagerInitialized != null)
		{
			m_OnConfigManagerInitialized();
		}
	}
	
	#endregion
}
