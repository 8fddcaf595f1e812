// Stand-in for java.util.Locale on the Android device, reached through the engine's AndroidJavaClass: it answers
// from this machine's culture.
using System.Globalization;

namespace java.util
{
	/// <summary>
	/// A locale of the device.
	/// </summary>
	public class Locale
	{
		public static readonly Locale US = new Locale(new CultureInfo("en-US"));

		private CultureInfo m_Culture;

		private Locale(CultureInfo culture)
		{
			m_Culture = culture;
		}

		/// <summary>
		/// The device's locale.
		/// </summary>
		public static Locale getDefault()
		{
			return new Locale(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The name of this locale's language, in the language of the given locale (English names only here).
		/// </summary>
		public string getDisplayLanguage(Locale inLocale)
		{
			CultureInfo language = m_Culture;
			while (!language.Parent.Equals(CultureInfo.InvariantCulture) && !language.Equals(CultureInfo.InvariantCulture))
			{
				language = language.Parent;
			}
			return language.Equals(CultureInfo.InvariantCulture) ? "English" : language.EnglishName;
		}
	}
}
