using System.Collections.Generic;

using UnityEngine;

namespace TelraTia.Telemetry.Services
{
    public abstract class TelemetryService : MonoBehaviour
    {
        private const string DEBUG_TAG = "TELEMETRY_SERVICE";

        public abstract string Name { get; }

        protected bool m_IsEnabled = true;

        /// <summary>
        /// Debug output is useful when testing.
        /// </summary>
        protected bool m_IsDebugEnabled;
        protected bool m_IsInitialized;

        /// <summary>
        /// Logs are typically disabled in builds to reduce CPU cycles, persistent memory, and noise.
        /// </summary>
        protected bool m_IsLoggingEnabled;

        protected string m_SaveManagerKey;

        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }

            set
            {
                m_IsEnabled = value;
            }
        }

        /// <summary>
        /// Initializes and starts the service.
        /// </summary>
        public virtual void Initialize(string saveManagerKey)
        {
            if (!m_IsInitialized)
            {
                m_SaveManagerKey = string.Format("{0}{1}", saveManagerKey, Name);
                m_IsInitialized = true;
            }
        }

        public abstract void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null);

        public abstract void RemoveUserProperty(string key);

        public abstract void SetUserProperty(string key, string value);

        /// <summary>
        /// Sends a message with an optional payload.
        /// </summary>
        public abstract void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null);

        /// <summary>
        /// These updates are typically for update once and remember properties.
        /// Subsequent events will auto-update the user-item with this same information.
        /// </summary>
        public abstract void UpdateUserProperties();
    }
}
