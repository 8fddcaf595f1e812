/*
 * Shows a localized rate-this-app confirmation dialog and handles its answer. Confirming either
 * rates directly or first shows an age gate, depending on UseAgeGate. Failing the gate triggers
 * the CLOSE flow action. Passing it calls RateThisAppManager.HandleRateItPressed and then closes.
 * Handlers on Closed are passed to the dialog's own Closed event when Show runs.
 */
using UnityEngine;
using System;
using TelraTia.BelnoTra.Views.Dialogs;
using TelraTia.AgeGates;
using UnityEngine.SceneManagement;

namespace TelraTia.RateThisApp
{
    public class RateThisAppDialogBuilder
    {
        private const string DEBUG_TAG = "RateThisApp";

        [SerializeField]
        private bool m_UseAgeGate = true;
        [SerializeField]
        private int m_MaxAgeGateAttempts = 2;

        private event Action m_Closed;

        #region - Flow Actions -

        private static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }

        #endregion

        #region - Localization Keys -

        private static class LocalizationKeys
        {
            public const string CONFIRM_BUTTON_TEXT = "RATE_THIS_APP_YES";
            public const string MESSAGE_TEXT = "RATE_THIS_APP_MSG";
            public const string TITLE_TEXT = "RATE_APP_BTN";
        }

        #endregion

        #region - Accessors -

        public bool UseAgeGate
        {
            get { return m_UseAgeGate; }
            set { m_UseAgeGate = value; }
        }
        public int MaxAgeGateAttempts
        {
            get { return m_MaxAgeGateAttempts; }
            set { m_MaxAgeGateAttempts = value; }
        }
        public event Action Closed
        {
            add { m_Closed += value; }
            remove { m_Closed -= value; }
        }

        #endregion

        #region - Public API -

        public void Show()
        {
            DialogBuilder dialog = new DialogBuilder()
            {
                MessageText = LocalizationKeys.MESSAGE_TEXT,
                TitleText = LocalizationKeys.TITLE_TEXT,
                ConfirmButtonText = LocalizationKeys.CONFIRM_BUTTON_TEXT,
                IsLocalized = true
            };
            dialog.Confirmed += OnConfirmButtonPressed;
            // Adds the handlers subscribed at this moment; handlers added to Closed after Show are
            // not forwarded to this dialog.
            dialog.Closed += this.m_Closed;
            dialog.ShowDialog();
        }

        #endregion

        private static void CloseView()
        {
            // Does nothing if no FlowManager instance exists.
            if (FlowManager.IsInstanceNull == false)
            {
                FlowManager.Instance.TriggerAction(FlowActions.CLOSE, null, null, LoadSceneMode.Additive);
            }
        }

        private static void ShowAgeGate(int maxAttempts, Action onFailed = null, Action onSucceeded = null)
        {
            AgeGateBuilder ageGateBuilder = new AgeGateBuilder()
            {
                MaxAttempts = maxAttempts
            };
            ageGateBuilder.Failed += onFailed;
            ageGateBuilder.Succeeded += onSucceeded;
            ageGateBuilder.ShowAgeGate();
        }

        private static void RateApp()
        {
            // Without a RateThisAppManager instance, nothing happens and the view is not closed
            // either.
            if (SingletonComponent<RateThisAppManager>.IsInstanceNull == false)
            {
                SingletonComponent<RateThisAppManager>.Instance.HandleRateItPressed();
                CloseView();
            }
        }

        private void OnConfirmButtonPressed()
        {
            // The age gate's failure path closes the view, and its success path rates the app.
            if (m_UseAgeGate)
            {
                ShowAgeGate(m_MaxAgeGateAttempts, CloseView, RateApp);
            }
            else
            {
                RateApp();
            }
        }

        private const string STARS_PREFAB_RESOURCE_PATH = "RateThisApp/Prefabs/RateThisAppStars";
        private static RectTransform m_StarsInstance;
    }
}
