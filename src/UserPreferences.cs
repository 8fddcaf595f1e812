using UnityEngine;

/// <summary>
/// The player's settings that are kept on the device.
/// </summary>
public static class UserPreferences
{
	#region Fields
	private const string VOICEOVERS_ENABLED_KEY = "USER_PREFERENCES_VOICEOVERS_ENABLED";

	private static bool m_VoiceoversEnabled = true;
	#endregion

	#region Properties
	/// <summary>
	/// Whether voice-overs play; saved when set.
	/// </summary>
	public static bool VoiceoversEnabled
	{
		get { return m_VoiceoversEnabled; }
		set
		{
			m_VoiceoversEnabled = value;
			PlayerPrefs.SetInt(VOICEOVERS_ENABLED_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reads the saved settings.
	/// </summary>
	public static void Load()
	{
		m_VoiceoversEnabled = PlayerPrefs.GetInt(VOICEOVERS_ENABLED_KEY, 1) == 1;
	}
	#endregion
}
