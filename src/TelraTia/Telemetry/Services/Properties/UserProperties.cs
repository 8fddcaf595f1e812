/*
 * Holds user properties as two keyed sets: fixed string values and functions evaluated each time
 * they are read. Set stores into one set or the other depending on the overload, Get and
 * KeyValuePairs read both, and when a key exists in both the fixed value takes precedence.
 * LoadDefaults replaces both sets from the default property sources, and ToString renders the
 * current evaluated snapshot.
 */
using System;
using System.Collections.Generic;

using System.Text;

namespace TelraTia.Telemetry.Services.Properties
{
    public class UserProperties
    {
        /// <summary>
        /// Substituted for a null function or null value passed to Set, so that entry reads back as
        /// the text null.
        /// </summary>
        private const string NULL_VALUE = "null";

        /// <summary>
        /// Dynamically evaluated properties.
        /// </summary>
        private IDictionary<string, Func<string>> m_DynamicProperties = new Dictionary<string, Func<string>>();

        /// <summary>
        /// Constant, predetermined properties.
        /// </summary>
        private IDictionary<string, string> m_StaticProperties = new Dictionary<string, string>();

        /// <summary>
        /// Builds a new dictionary on each read and invokes every dynamic function, so edits to the
        /// result do not change the stored properties.
        /// </summary>
        public IDictionary<string, string> KeyValuePairs => GetUserProperties();

        public override string ToString()
        {
            var type = GetType();

            // Example: properties a=1 and b=2 produce UserProperties {m_Properties="a: '1', b:
            // '2'"}, using the runtime type name so a subclass shows its own name.
            string properties = ToString(KeyValuePairs);
            string s = string.Format("{0} {{m_Properties=\"{1}\"}}", type.Name, properties);
            return s;
        }

        public void ClearAll()
        {
            ClearDynamic();
            ClearStatic();
        }

        public void ClearDynamic()
        {
            m_DynamicProperties?.Clear();
        }

        public void ClearStatic()
        {
            m_StaticProperties?.Clear();
        }

        public void LoadDefaults()
        {
            if (m_DynamicProperties != null)
            {
                m_DynamicProperties.Clear();

                foreach (var kvp in DefaultDynamicUserProperties.KeyValuePairs)
                {
                    // Add follows a Clear, so it only throws if the default source yields the same
                    // key twice.
                    m_DynamicProperties.Add(kvp.Key, kvp.Value);
                }
            }

            if (m_StaticProperties != null)
            {
                m_StaticProperties.Clear();

                foreach (var kvp in DefaultStaticUserProperties.KeyValuePairs)
                {
                    m_StaticProperties.Add(kvp.Key, kvp.Value);
                }
            }
        }

        public void Remove(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (m_DynamicProperties != null && m_DynamicProperties.ContainsKey(key))
                {
                    m_DynamicProperties.Remove(key);
                }

                if (m_StaticProperties != null && m_StaticProperties.ContainsKey(key))
                {
                    m_StaticProperties.Remove(key);
                }
            }
        }

        public string Get(string key)
        {
            string result = null;

            if (!string.IsNullOrEmpty(key))
            {
                // Static is checked first, matching GetUserProperties where static entries
                // overwrite dynamic ones, so a key held in both returns the static value on either
                // path.
                if (m_StaticProperties != null && m_StaticProperties.ContainsKey(key))
                {
                    result = m_StaticProperties[key];
                }
                else if (m_DynamicProperties != null && m_DynamicProperties.ContainsKey(key))
                {
                    var func = m_DynamicProperties[key];
                    if (func != null)
                    {
                        // The function runs on every Get; a missing key, an empty key or a
                        // function returning null gives null.
                        result = func();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Registers a dynamic user property.
        /// </summary>
        public void Set(string key, Func<string> value)
        {
            if (m_DynamicProperties != null && !string.IsNullOrEmpty(key))
            {
                // Stores the method group itself, so the entry yields "null" each time it is
                // evaluated.
                m_DynamicProperties[key] = value ?? GetNullString;
            }
        }

        /// <summary>
        /// Registers a static user property.
        /// </summary>
        public void Set(string key, string value)
        {
            if (m_StaticProperties != null && !string.IsNullOrEmpty(key))
            {
                m_StaticProperties[key] = value ?? GetNullString();
            }
        }

        //
        // UTILITIES
        //

        private static string GetNullString()
        {
            return NULL_VALUE;
        }

        private static string ToString(IDictionary<string, string> properties)
        {
            var builder = new StringBuilder();

            foreach (var kvp in properties)
            {
                builder.AppendFormat("{0}: '{1}', ", kvp.Key, kvp.Value);
            }

            string s = builder.ToString();
            // Strips the trailing ", " left by the last entry; leading commas or spaces in the
            // first key are stripped too, and an empty set gives an empty string.
            s = s.Trim(',', ' ');

            return s;
        }

        private Dictionary<string, string> EvaluateDynamicUserProperties()
        {
            Dictionary<string, string> userProperties = new Dictionary<string, string>();

            // Dynamic (function) evaluated
            foreach (var kvp in m_DynamicProperties)
            {
                string key = kvp.Key;
                var func = kvp.Value;

                // validate user property data
                if (!string.IsNullOrEmpty(key))
                {
                    userProperties[key] = func != null ? func() : GetNullString();
                }
            }

            return userProperties;
        }

        private Dictionary<string, string> GetUserProperties()
        {
            Dictionary<string, string> userProperties = EvaluateDynamicUserProperties();

            if (m_StaticProperties != null)
            {
                // Static value
                foreach (var kvp in m_StaticProperties)
                {
                    string key = kvp.Key;
                    string value = kvp.Value;

                    // validate user property data
                    if (!string.IsNullOrEmpty(key))
                    {
                        // Written after dynamic evaluation, so for a static "lang"="en" and a
                        // dynamic "lang" returning "fr" the result holds "en".
                        userProperties[key] = value;
                    }
                }
            }

            return userProperties;
        }
    }
}
