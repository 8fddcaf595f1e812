/*
 * Wraps a TimedEventsManager component behind the TelemetryService API, under the service name
 * "Mixpanel". Awake adds the manager to the same GameObject, OnEnable and OnDisable attach and
 * detach its ended and load-failure handlers, and OnDestroy removes it again. Initialize must run
 * before any timed event is accepted: it builds the save key in the base class and hands it to the
 * manager. Start and end calls are forwarded unchanged while the service is both initialized and
 * enabled, and the debug, logging, pause and interval settings pass straight through to the
 * manager.
 */
using System.Collections.Generic;

using UnityEngine;

using TelraTia.Telemetry.TimedEvents;

namespace TelraTia.Telemetry.Services
{
    /// <summary>
    ///  A concrete implementation of a TelemetryService that logs game events pertinent to data analysis.
    /// </summary>
    public class MixpanelTelemetryService : TelemetryService
    {
        public const string SERVICE_NAME = "Mixpanel";

        private const string DEBUG_TAG = "MIXPANEL_TELEMETRY_SERVICE";
        private const string TIMED_EVENTS_LOAD_VALIDATION_FAILED_EVENT_NAME = "TimedEventsLoadValidationFailed";

        /// <summary>
        /// Created in Awake and owned by this service; every pass-through property below
        /// dereferences it without a null check, so those properties are only usable after Awake.
        /// </summary>
        private TimedEventsManager m_TimedEventsManager;

        public override string Name => SERVICE_NAME;

        //
        // DEBUG HELP
        //

        public bool IsDebugEnabled
        {
            get
            {
                return m_IsDebugEnabled;
            }

            set
            {
                // Goes through the helper so the flag is copied to the timed events manager as
                // well as stored here.
                SetDebugEnabled(value);
            }
        }

        public bool IsLoggingEnabled
        {
            get
            {
                return m_IsLoggingEnabled;
            }

            set
            {
                SetLoggingEnabled(value);
            }
        }

        public bool IsTimedEventsManagerPaused
        {
            get => m_TimedEventsManager.IsPaused;
            set => m_TimedEventsManager.IsPaused = value;
        }

        public float TimedEventsAutoFlushInterval
        {
            get => m_TimedEventsManager.AutoFlushInterval;
            set => m_TimedEventsManager.AutoFlushInterval = value;
        }

        public float TimedEventsAutoSaveInterval
        {
            get => m_TimedEventsManager.AutoSaveInterval;
            set => m_TimedEventsManager.AutoSaveInterval = value;
        }

        public float TimedEventsFlushThreshold
        {
            get => m_TimedEventsManager.FlushThreshold;
            set => m_TimedEventsManager.FlushThreshold = value;
        }

        //
        // LOGGING
        //

        public string LogFilePath => GetLogFilePath();

        //
        // LIFESPAN
        //

        private void Awake()
        {
            // Unity runs Awake before the first OnEnable of an active object, so the handler
            // wiring there finds the manager already in place.
            m_TimedEventsManager = gameObject.AddComponent<TimedEventsManager>();
        }

        private void OnDestroy()
        {
            if (m_TimedEventsManager != null)
            {
                // Destroys only the manager component; the GameObject it was added to stays.
                Destroy(m_TimedEventsManager);
            }
        }

        private void OnDisable()
        {
            if (m_TimedEventsManager != null)
            {
                // Detaching here pairs with the subscription in OnEnable, so toggling the
                // component never leaves a handler subscribed twice.
                m_TimedEventsManager.OnEventEnded -= OnTimedEventEnded;
                m_TimedEventsManager.OnLoadValidationFailed -= OnTimedEventsLoadValidationFailed;
            }
            else
            {
                Debudge.LogError(DEBUG_TAG, "m_TimedEventsManager is null.");
            }
        }

        private void OnEnable()
        {
            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.OnEventEnded += OnTimedEventEnded;
                m_TimedEventsManager.OnLoadValidationFailed += OnTimedEventsLoadValidationFailed;
            }
            else
            {
                Debudge.LogError(DEBUG_TAG, "m_TimedEventsManager is null.");
            }
        }

        //
        // API
        //

        /// <summary>
        /// Initializes and starts the service.
        /// </summary>
        public override void Initialize(string saveManagerKey)
        {
            // Checked before the base call because the base call sets m_IsInitialized, so the
            // manager is initialized only once.
            if (m_IsInitialized)
                return;

            base.Initialize(saveManagerKey);

            // m_SaveManagerKey now holds the caller's key with the service name appended, so
            // Initialize("Save_") gives the manager "Save_Mixpanel".
            m_TimedEventsManager.Initialize(m_SaveManagerKey);
            Debudge.LogWarningFormat(DEBUG_TAG, "{0} module is missing.", SERVICE_NAME);
        }

        /// <summary>
        /// Sends a message with an optional payload.
        /// </summary>
        public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            // Calls made before Initialize or while IsEnabled is false are dropped silently, not
            // queued.
            if (!m_IsInitialized || !m_IsEnabled)
                return;

            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.StartTimedEvent(eventName, parameters);
            }
            else
            {
                Debudge.LogError(DEBUG_TAG, "m_TimedEventsManager is null.");
            }
        }

        public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (!m_IsInitialized || !m_IsEnabled)
                return;

            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.EndTimedEvent(eventName, parameters);
            }
            else
            {
                Debudge.LogError(DEBUG_TAG, "m_TimedEventsManager is null.");
            }
        }

        public override void RemoveUserProperty(string key)
        {
        }

        public override void SetUserProperty(string key, string value)
        {
        }

        public override void UpdateUserProperties()
        {
        }

        //
        // HELPERS
        //

        protected virtual string GetEventName(TelemetryTimer timer)
        {
            // A null timer maps to an empty name rather than an exception; otherwise the timer's
            // own EventName is used without its parameters.
            if (timer == null)
                return string.Empty;

            return timer.EventName;
        }

        private string GetLogFilePath()
        {
            // Returns an empty string whenever the manager or its logger is absent, so callers
            // need no null check.
            if (m_TimedEventsManager != null && m_TimedEventsManager.Logger != null)
            {
                return m_TimedEventsManager.Logger.LogFilePath;
            }

            return string.Empty;
        }

        //
        // EVENT HANDLING
        //

        private void OnTimedEventEnded(TelemetryTimer timer)
        {
            // A null timer is logged as a warning before the enabled check, so it is reported even
            // while the service is disabled.
            if (timer == null)
            {
                Debudge.LogWarning(DEBUG_TAG, "TelemetryTimer is null.");
                return;
            }

            if (!m_IsEnabled)
                return;
        }

        private void OnTimedEventsLoadValidationFailed()
        {
        }

        private void SetDebugEnabled(bool value)
        {
            m_IsDebugEnabled = value;

            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.IsDebugEnabled = value;
            }
        }

        private void SetLoggingEnabled(bool value)
        {
            // The flag is stored even when the manager is missing, so the getter still reports the
            // last value set.
            m_IsLoggingEnabled = value;

            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.IsLoggingEnabled = value;
            }
        }
    }
}
