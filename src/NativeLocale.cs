using UnityEngine;

/// <summary>
/// The device's locale as the platform reports it.
/// </summary>
public static class NativeLocale
{
	/// <summary>
	/// The country part of the hardware locale ("US" for "en_US"); empty when the locale names no country.
	/// </summary>
	public static string GetCountryCode()
	{
		string locale = HardwareManager.Instance.HardwareLocale ?? string.Empty;
		int underscoreIndex = locale.LastIndexOf('_');
		return underscoreIndex >= 0 ? locale.Substring(underscoreIndex + 1).ToUpper() : string.Empty;
	}
}
