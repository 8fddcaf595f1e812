/*
 * On load, the store logs one entry event naming the view it was opened from, plus any extra
 * parameters a subclass supplies. It then tells every buy button beneath it whether to demand the
 * age gate. The gate is skipped only when the source view key contains the settings key. When
 * focus returns with an age gate result of FAILED, the view triggers a flow action that returns
 * the player to the source view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TelraTia.AgeGates;

namespace TelraTia.StoreFront.Views
{
    /// <summary>
    /// The store view in StoreFront.
    /// </summary>
    public class StoreView : View
    {
        private const string DEBUG_TAG = "StoreFront";
        private const string STORE_ENTRY_EVENT_NAME = "StoreEntry";
        private const string FROM_VIEW_KEY_NAME = "FromView";

        [SerializeField]
        [Header("Store View")]
        protected string m_SettingsViewKey = "SETTINGS";

        protected const string GO_TO_PREFIX = "GO_TO_";
        protected const string FLOW_CLOSE_KEY = "CLOSE";

        private const string AGE_GATE_RESULT_KEY = "RESULT";
        private const string DUPLICATE_PARAMETER_KEY_WARNING = "Tried to overwrite parameter '{0}' for telemetry event '{1}'";

        /// <summary>
        /// Static, so one event object is shared by every StoreView and reused on each entry;
        /// LogStoreEntry clears its parameters first so values from an earlier entry are not sent
        /// again.
        /// </summary>
        private static readonly TelemetryEvent m_FromViewTelemetryEvent = new TelemetryEvent(STORE_ENTRY_EVENT_NAME);

        #region View Implementation
        /// <inheritdoc />
        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);

            OnViewLoadedTelemetry();

            bool isAgeGateEnabled = IsAgeGateEnabled();
            InitializeButtons(isAgeGateEnabled);
        }

        public override void GainFocus(Dictionary<string, object> parameters)
        {
            base.GainFocus(parameters);
            // Only a focus gain that carries an age gate result is acted on; other returns to this
            // view change nothing.
            if (parameters.ContainsKey(AGE_GATE_RESULT_KEY))
            {
                if ((AgeGate.eResult)parameters[AGE_GATE_RESULT_KEY] == AgeGate.eResult.FAILED)
                {
                    // The player failed the age gate and will be sent back to the flow the store view was initially from.
                    if (FlowManager.Instance.IsViewOnTheStack(FromViewKey))
                    {
                        FlowManager.Instance.TriggerAction(FLOW_CLOSE_KEY, null, null, LoadSceneMode.Additive);
                    }
                    else
                    {
                        FlowManager.Instance.TriggerAction(GO_TO_PREFIX + FromViewKey, null, null, LoadSceneMode.Additive);
                    }
                }
            }
        }
        #endregion

        #region Telemetry Reporting
        protected virtual void OnViewLoadedTelemetry()
        {
            LogStoreEntry();
        }

        protected virtual void LogStoreEntry()
        {
            // With no source view key nothing is logged at all, and the custom parameters are
            // never requested.
            if (!string.IsNullOrEmpty(FromViewKey))
            {
                m_FromViewTelemetryEvent.ClearParameters();
                m_FromViewTelemetryEvent.AddParameter(FROM_VIEW_KEY_NAME, FromViewKey);

                AddCustomStoreEntryParameters();

                LandanoTelemetryWrapper.Instance.LogEvent(m_FromViewTelemetryEvent);
            }
        }

        protected virtual void AddCustomStoreEntryParameters()
        {
            IDictionary<string, string> currentStoreEntryParameters = m_FromViewTelemetryEvent.GetParameters;
            IDictionary<string, string> customStoreEntryParameters = GetCustomStoreEntryParameters();

            if (customStoreEntryParameters != null && customStoreEntryParameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> storeEntryParam in customStoreEntryParameters)
                {
                    // FromView and any parameter already added win; a custom key that repeats one
                    // is dropped with a warning instead of overwriting it.
                    if (!currentStoreEntryParameters.ContainsKey(storeEntryParam.Key))
                    {
                        m_FromViewTelemetryEvent.AddParameter(storeEntryParam.Key, storeEntryParam.Value);
                    }
                    else
                    {
                        string warning = string.Format(DUPLICATE_PARAMETER_KEY_WARNING, storeEntryParam.Key, m_FromViewTelemetryEvent.EventName);
                        Debug.LogWarning(warning);
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses override this to add parameters; null or an empty dictionary sends only
        /// FromView.
        /// </summary>
        protected virtual IDictionary<string, string> GetCustomStoreEntryParameters()
        {
            return null;
        }
        #endregion Telemetry Reporting

        private void InitializeButtons(bool isAgeGateEnabled)
        {
            // Passing true includes inactive buttons, so buttons shown later already hold the
            // right gate setting.
            foreach (var purchasable in GetComponentsInChildren<StoreBuyButton>(true))
            {
                if (purchasable != null)
                {
                    purchasable.IsAgeGateEnabled = isAgeGateEnabled;
                }
            }
        }

        private bool IsAgeGateEnabled()
        {
            // Contains is a substring test, so with the default "SETTINGS" a source key such as
            // "SETTINGS_AUDIO" also turns the gate off.
            return string.IsNullOrEmpty(FromViewKey) || !FromViewKey.Contains(m_SettingsViewKey);
        }
    }
}
