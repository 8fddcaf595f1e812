/*
 * Hides the remove-ads banner object whenever AdvertisementHelper.ShouldShowStoreBanner or
 * AdStoreInfo.IsPaidUser is true, checking this in Awake and every frame. When
 * m_ManageLocalizationKey is set, it also swaps the LocalizedText key for a configured one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.AdvertisementHelperModule
{
	public class AdRemoval : MonoBehaviour
	{
        public LocalizedText m_LocalizedText;
        public bool m_ManageLocalizationKey;

        // Keys
        private const string REMOVE_ADS_BANNER_OVERRIDE_KEY = "RemoveAdsBannerOverrideKey";

		// Unity methods
        void Awake()
        {
            if (AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser())
            {
                gameObject.SetActive(false);
            }

            if(m_ManageLocalizationKey)
            {
                if(m_LocalizedText == null)
                {
                    m_LocalizedText = GetComponent<LocalizedText>();
                }

                if (m_LocalizedText != null)
                {
                    // The current key is passed in with the override key, and RefreshText redraws
                    // with the resulting key.
                    m_LocalizedText.m_LocalizedKey = ConfigurationManager.Instance.GetStringValue(REMOVE_ADS_BANNER_OVERRIDE_KEY, m_LocalizedText.m_LocalizedKey);
                    m_LocalizedText.RefreshText();
                }
            }
        }

		void Update ()
		{
            // Runs each frame so that a mid-session purchase hides the banner. Once the object is
            // inactive, Unity stops calling Update.
            if (AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser())
            {
                gameObject.SetActive(false);
            }
        }
	}
}
