// Stand-in for the game's Java plug-in com.HardwareManager.LandanoHardwareManager on the Android device, reached
// through the engine's AndroidJavaClass: it answers from this machine's culture.
using System.Globalization;

namespace com.HardwareManager
{
	/// <summary>
	/// The device's hardware settings.
	/// </summary>
	public static class LandanoHardwareManager
	{
		/// <summary>
		/// The device locale as language_COUNTRY ("en_US"); the language alone when the culture names no country.
		/// </summary>
		public static string GetHardwareLocale()
		{
			string name = CultureInfo.CurrentCulture.Name;
			return string.IsNullOrEmpty(name) ? "en_US" : name.Replace('-', '_');
		}
	}
}
