/*
 * Checks ConfigurationManager's typed getters. A key the loaded configuration lacks gives back the
 * default passed in. Values from the custom JSON file apply only while its use is switched on.
 */
using Xunit;

public class ConfigurationTests
{
	public ConfigurationTests()
	{
		TestGame.Reset();
		ConfigurationManager.Instance.Initialize();
	}

	[Fact]
	public void ValuesMissingFromTheFileGiveTheirDefaults()
	{
		Assert.Equal(7, ConfigurationManager.Instance.GetIntValue("SalePercentageOff", 7));
		Assert.True(ConfigurationManager.Instance.GetBoolValue("ShowSalePopup", true));
		Assert.Equal("none", ConfigurationManager.Instance.GetStringValue("RemoveAdsBannerOverrideKey", "none"));
	}

	[Fact]
	public void ValuesOfTheFileInUseWinOverTheDefaults()
	{
		// The custom file is given as JSON text. It is read only after UseCustomConfigFile(true).
		ConfigurationManager.Instance.UpdateCustomFile("{\"SalePercentageOff\": 30, \"ShowSalePopup\": false, \"Rate\": 0.5}");
		ConfigurationManager.Instance.UseCustomConfigFile(true);

		Assert.Equal(30, ConfigurationManager.Instance.GetIntValue("SalePercentageOff", 7));
		Assert.False(ConfigurationManager.Instance.GetBoolValue("ShowSalePopup", true));
		Assert.Equal(0.5f, ConfigurationManager.Instance.GetFloatValue("Rate", 1f));

		// Switching the custom file off brings the default of 7 back.
		ConfigurationManager.Instance.UseCustomConfigFile(false);
		Assert.Equal(7, ConfigurationManager.Instance.GetIntValue("SalePercentageOff", 7));
	}
}
