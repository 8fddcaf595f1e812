/*
 * Shows the percentage-off sale tag only when the sale is on for the store country, a localized
 * format string exists and the configured percentage is above zero. Otherwise the tag is hidden.
 * The store sale text is shown exactly when the tag is hidden.
 */
using UnityEngine;

public class PercentageSaleTag : MonoBehaviour
{
    public BoundedText m_PercentageSaleText;
	public BoundedText m_StoreSaleText;
    public string m_LocalizedPercentageTextKey = "SALE_PERCENTAGE_FORMAT";

    void Start()
    {
        if (m_PercentageSaleText != null)
        {
            bool show = false;
            if (SalePopupView.ShowSaleInCurrentCountry())
            {
                string localizedPercentageText = LocalizationManager.Instance.GetLocalizedString(m_LocalizedPercentageTextKey);
                if (!string.IsNullOrEmpty(localizedPercentageText))
                {
                    int percentageOff = ConfigurationManager.Instance.GetIntValue(SalePopupView.SALE_PERCENTAGE_OFF_CONFIG_KEY, 0);
                    if (percentageOff > 0)
                    {
                        show = true;
                        // Example: a format such as "{0}% OFF" with a configured 30 yields "30%
                        // OFF".
                        m_PercentageSaleText.UpdateText(string.Format(localizedPercentageText, percentageOff));
                    }
                }
            }
            m_PercentageSaleText.gameObject.SetActive(show);

            if (m_StoreSaleText != null)
            {
                m_StoreSaleText.gameObject.SetActive(!show);
            }
        }
    }
}
