/*
 * Turns finished timed events into Swrve named events and keeps a shared set of user properties
 * for the Swrve SDK. A TimedEventsManager added in Awake does the timing, and start and end calls
 * are forwarded to it once Initialize has run and while the service is enabled. When it reports an
 * ended timer, OnTimedEventEnded rounds the accumulated time, files it under a duration bucket and
 * sends it with the timer's event id. User properties live in one static dictionary shared by
 * every instance and are pushed to the SDK on request and again whenever SwrveComponent signals
 * that it has initialized.
 */
using System.Collections.Generic;

using UnityEngine;

using TelraTia.Telemetry.TimedEvents;

namespace TelraTia.Telemetry.Services
{
    /// <summary>
    ///  A concrete implementation of a TelemetryService that logs game events pertinent to data analysis.
    /// </summary>
    public class SwrveTelemetryService : TelemetryService
    {
        public const string SERVICE_NAME = "Swrve";

        private const string DEBUG_TAG = "SWRVE_TELEMETRY_SERVICE";
        /// <summary>
        /// Parameter key that carries the timer's EventId alongside the duration bucket in each
        /// ended-event payload.
        /// </summary>
        private const string EVENT_ID_PARAMETER_NAME = "EventId";
        private const string TIMED_EVENTS_LOAD_VALIDATION_FAILED_EVENT_NAME = "TimedEventsLoadValidationFailed";

        private TimedEventsManager m_TimedEventsManager;

        public static Dictionary<string, string> UserProperties => m_UserProperties;

        /// <summary>
        /// Static, so every SwrveTelemetryService instance reads and writes the same properties,
        /// and the public UserProperties getter returns this same dictionary rather than a copy.
        /// </summary>
        private static readonly Dictionary<string, string> m_UserProperties = new Dictionary<string, string>();

        /// <summary>
        /// Width of each duration bucket in GetBucketName; 500 gives buckets 0-499, 500-999 and so
        /// on, and a value of zero makes GetBucketName throw DivideByZeroException.
        /// </summary>
        private int m_TimedEventsBucketSize = 500;
        public int TimedEventsBucketSize
        {
            get
            {
                return m_TimedEventsBucketSize;
            }

            set
            {
                m_TimedEventsBucketSize = value;
            }
        }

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

        /// <summary>
        /// Like the other pass-through properties, this dereferences the manager directly and is
        /// only usable after Awake.
        /// </summary>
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
            m_TimedEventsManager = gameObject.AddComponent<TimedEventsManager>();
        }

        private void OnDestroy()
        {
            if (m_TimedEventsManager != null)
            {
                Destroy(m_TimedEventsManager);
            }
        }

        private void OnDisable()
        {
            // The static delegate would otherwise keep calling this object after it is disabled or
            // destroyed; removing the handler here pairs with the subscription in OnEnable.
            SwrveComponent.m_OnSwrveInitialized -= OnSwrveComponentInitialized;

            if (m_TimedEventsManager != null)
            {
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
            SwrveComponent.m_OnSwrveInitialized += OnSwrveComponentInitialized;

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
            if (m_IsInitialized)
                return;

            base.Initialize(saveManagerKey);

            // Runs once, since the guard above returns after the base call has set
            // m_IsInitialized; Initialize("Save_") hands the manager "Save_Swrve".
            m_TimedEventsManager.Initialize(m_SaveManagerKey);
        }

        /// <summary>
        /// Sends a message with an optional payload.
        /// </summary>
        public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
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

        /// <summary>
        /// NOTE: The eventName and parameters must match.
        /// </summary>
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
            if (!string.IsNullOrEmpty(key) && m_UserProperties.ContainsKey(key))
            {
                m_UserProperties.Remove(key);
            }
        }

        public override void SetUserProperty(string key, string value)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // A null value leaves any earlier value for the key in place instead of removing
                // or blanking it.
                if (value != null)
                {
                    m_UserProperties[key] = value;
                }
            }
        }

        /// <summary>
        /// These updates are typically for update once and remember properties.
        /// Subsequent events will auto-update the user-item with this same information.
        /// </summary>
        public override void UpdateUserProperties()
        {
            // Sends the whole shared dictionary, not only the keys changed since the last push.
            UpdateUserProperties(m_UserProperties);
        }

        //
        // HELPERS
        //

        protected virtual string GetEventName(TelemetryTimer timer)
        {
            if (timer == null)
            {
                Debudge.LogWarning(DEBUG_TAG, "TelemetryTimer is null.");
                return string.Empty;
            }

            // Example: EventName "Boot" with ParametersString "a" gives "Boot (a)", so the same
            // event with different parameters reports under different names.
            string eventName = string.Format("{0} ({1})", timer.EventName, timer.ParametersString);
            return eventName;
        }

        protected virtual void OnSwrveComponentInitialized()
        {
            // Re-pushes properties set before the SDK was ready, since UpdateUserProperties sends
            // nothing until SwrveComponent reports IsInitialized.
            this.UpdateUserProperties();
        }

        private static void OnTimedEventsLoadValidationFailed()
        {
            // Without an initialised SDK this handler neither sends nor keeps the failure.
            if (SwrveComponent.Instance.SDK.Initialised)
            {
                SwrveComponent.Instance.SDK.NamedEvent(TIMED_EVENTS_LOAD_VALIDATION_FAILED_EVENT_NAME, null);
            }
        }

        /// <summary>
        /// User properties commonly hold state information.
        /// </summary>
        private static void UpdateUserProperties(Dictionary<string, string> userProperties)
        {
            // Checks the component's IsInitialized, while the event-sending paths check
            // SDK.Initialised.
            if (SwrveComponent.Instance.IsInitialized && userProperties != null)
            {
                SwrveComponent.Instance.SDK.UserUpdate(userProperties);
            }
        }

        private string GetBucketName(float duration)
        {
            // The cast applies to duration before the division, so integer division floors it:
            // 1234.7 with size 500 gives index 2, bounds 1000 and 1499, and the name "1000-1499".
            int bucketIndex = (int)duration / m_TimedEventsBucketSize;
            int bucketLowerBound = bucketIndex * m_TimedEventsBucketSize;
            int bucketUpperBound = bucketLowerBound + m_TimedEventsBucketSize - 1;

            return string.Format("{0}-{1}", bucketLowerBound, bucketUpperBound);
        }

        private string GetLogFilePath()
        {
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
            if (timer == null)
            {
                Debudge.LogWarning(DEBUG_TAG, "TelemetryTimer is null.");
                return;
            }

            // A null timer is still warned about while the service is disabled, but a disabled
            // service sends nothing for a valid timer.
            if (!m_IsEnabled)
                return;

            float accumulatedTime = timer.AccumulatedTime;

            // Valid character types are alphanumeric, periods, dashes, and underscores.
            string bucketName = GetBucketName(accumulatedTime);
            // Mathf.Round gives 1235 for 1234.7, so the parameter in that example is "1000-1499" =
            // "1235".
            string bucketValue = Mathf.Round(accumulatedTime).ToString();

            Dictionary<string, string> parameters;
            Dictionary<string, string> timerParameters = new Dictionary<string, string>();

            // Populate timer parameters:

            timerParameters.Add(bucketName, bucketValue);
            // The bucket name always contains a dash and "EventId" has none, so the two Add calls
            // cannot collide on a key.
            timerParameters.Add(EVENT_ID_PARAMETER_NAME, timer.EventId);
            parameters = timerParameters;

            // Telemetry:

            string eventName = GetEventName(timer);

            // The event name and parameters are built even when the SDK is not initialised; in
            // that case nothing is sent.
            if (SwrveComponent.Instance.SDK.Initialised)
            {
                SwrveComponent.Instance.SDK.NamedEvent(eventName, parameters);
            }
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
            m_IsLoggingEnabled = value;

            // Stored first, so the getter reflects the request even if the manager does not exist
            // yet.
            if (m_TimedEventsManager != null)
            {
                m_TimedEventsManager.IsLoggingEnabled = value;
            }
        }
    }    
}
