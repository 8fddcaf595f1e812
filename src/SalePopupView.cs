/*
 * Sale popup view that, in Awake, fills in the percentage-off text from the localized format and
 * the config value, then builds shadow copies of that text at the configured offsets.
 * ShowSaleInCurrentCountry holds the shared rule, also used by PercentageSaleTag, that combines
 * the ShowSalePopup flag with the country list. A sound plays when the view opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SalePopupView : View
{
	#region Constants
	public const string SHOW_SALE_POPUP_CONFIG_KEY = "ShowSalePopup";
	public const string SALE_PERCENTAGE_OFF_CONFIG_KEY = "SalePercentageOff";
	public const string SALE_POPUP_COUNTRIES_CONFIG_KEY = "SalePopupCountries";
	public const string LOCALIZED_SALE_PERCENTAGE_FORMAT_KEY = "SALE_PERCENTAGE_FORMAT";
    #endregion

	public BoundedText m_PourcentageText;
	public AudioClip m_OnShownSFX;
    public string m_LocalizedPercentageTextKey = "SALE_PERCENTAGE_FORMAT";

    public Color m_PercentageShadowColor = Color.black;
    public List<Vector2> m_PercentageShadowTextPositions = new List<Vector2>();

    protected override void Awake()
    {
        base.Awake();

        if (m_PourcentageText != null)
        {
            string localizedPercentageText = LocalizationManager.Instance.GetLocalizedString(m_LocalizedPercentageTextKey);
            if (!string.IsNullOrEmpty(localizedPercentageText))
            {
                int percentageOff = ConfigurationManager.Instance.GetIntValue(SALE_PERCENTAGE_OFF_CONFIG_KEY, 0);
                if (percentageOff > 0)
                {
                    m_PourcentageText.UpdateText(string.Format(localizedPercentageText, percentageOff));
                }
            }

            // A detached model is cloned for each shadow, so no shadow copies the shadows already
            // parented under the text; the model is destroyed afterwards.
            BoundedText percentageShadowModel = Object.Instantiate(m_PourcentageText);
            foreach (Vector3 offset in m_PercentageShadowTextPositions)
            {
                BoundedText percentageShadowText = Object.Instantiate(percentageShadowModel);
                percentageShadowText.transform.parent = m_PourcentageText.transform;
                // Each Vector2 offset becomes a Vector3 with z 0, then is shifted 0.01 along z
                // from the text.
                percentageShadowText.transform.localPosition = offset + new Vector3(0, 0 ,0.01f);
                percentageShadowText.SetTextColor(m_PercentageShadowColor);
            }
            Object.Destroy(percentageShadowModel.gameObject);
        }
    }

    public static bool ShowSaleInCurrentCountry()
    {
        ArrayList countries = ConfigurationManager.Instance.GetObjectValue(SALE_POPUP_COUNTRIES_CONFIG_KEY) as ArrayList;

        // The country passes with no list, an empty list or no store country, or when the
        // upper-cased store country is listed; for example, "us" with the list ["US","CA"] passes.
        bool countryIsValid = (countries == null || countries.Count <= 0 || string.IsNullOrEmpty(InAppStore.Instance.StoreCountry) || countries.Contains(InAppStore.Instance.StoreCountry.ToUpper()));
        bool showPopup = ConfigurationManager.Instance.GetBoolValue(SHOW_SALE_POPUP_CONFIG_KEY, false);

        return showPopup && countryIsValid;
    }

	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		AudioManager.Instance.PlayUISFX(m_OnShownSFX);
	}
}
