/*
 * Checks language switching in the localization manager. It covers the saving of the chosen
 * language, lookups that return the key itself when it is missing, the locale and dialect a
 * French-Canadian culture gives, and the fallback to English for a language the settings do not
 * list.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	public LocalizationTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void TheLanguageChangesAndAKeyMissingFromItsFileFallsBackToTheKey()
	{
		LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.French);

		Assert.Equal("FR", LocalizationManager.Instance.Language);
		Assert.Equal("Noter", LocalizationManager.Instance.GetLocalizedString("RATE_THIS_APP_YES"));
		Assert.Equal("Tu aimes le jeu ?\nDonne-nous une note !", LocalizationManager.Instance.GetLocalizedString("RATE_THIS_APP_MSG"));
		Assert.Equal("NO_SUCH_KEY", LocalizationManager.Instance.GetLocalizedString("NO_SUCH_KEY"));
		// The language is saved as its SystemLanguage number under LOCALIZATION_LANGUAGE.
		Assert.Equal((int)SystemLanguage.French, SaveManager.Instance.Load("LOCALIZATION_LANGUAGE", 0));
	}

	[Fact]
	public void ACanadianFrenchDeviceGetsTheLocaleAndDialectOfCanadianFrench()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is swapped only around the change and put back in finally, so later tests
		// see the original culture even if the change throws.
		CultureInfo.CurrentCulture = new CultureInfo("fr-CA");
		try
		{
			LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.French);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		Assert.Equal("FR_CA", LocalizationManager.Instance.CustomLocale);
		Assert.Equal("FR", LocalizationManager.Instance.CustomLocaleDialect);
	}

	[Fact]
	public void ALanguageThatTheSettingsDoNotListFallsBackToTheDefaultLanguage()
	{
		LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.German);

		Assert.Equal("EN", LocalizationManager.Instance.Language);
		Assert.Equal("Rate", LocalizationManager.Instance.GetLocalizedString("RATE_THIS_APP_YES"));
	}
}
