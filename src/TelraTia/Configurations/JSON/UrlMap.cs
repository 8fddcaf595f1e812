/*
 * Maps string keys to address strings loaded from a Hashtable and resolves the address for the key
 * a subclass supplies. Load clears and refills the map, keeping only entries whose key and value
 * are both non-empty strings. Url asks GetKey for the key and returns that entry if present,
 * otherwise the DEFAULT entry, otherwise an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Configurations.JSON
{
    public abstract class UrlMap
    {
        /// <summary>
        /// Called on every read of Url, so the resolved address follows whatever key this returns
        /// at that moment.
        /// </summary>
        protected abstract string GetKey();

        protected const string DEFAULT_KEY = "DEFAULT";
        protected const string DEFAULT_URL = "";

        private IDictionary<string, string> m_UrlMap = new Dictionary<string, string>();

        public UrlMap()
        {
            Load(null);
        }

        public UrlMap(Hashtable hashtable)
        {
            Load(hashtable);
        }

        public string Url { get { return GetUrl(); } }

        public string GetValue(string key)
        {
            string value = null;
            if (m_UrlMap.ContainsKey(key))
            {
                value = m_UrlMap[key];
            }
            return value;
        }

        public void Load(Hashtable hashtable)
        {
            // Clearing first makes each Load replace the whole map instead of merging with earlier
            // entries.
            m_UrlMap.Clear();
            if (hashtable != null)
            {
                IDictionaryEnumerator it = hashtable.GetEnumerator();
                while (it.MoveNext())
                {
                    string key = it.Key as string;
                    string value = it.Value as string;
                    if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                    {
                        m_UrlMap.Add(key, value);
                    }
                }
            }
        }

        private string GetUrl()
        {
            string url = string.Empty;

            string includeKey = GetKey();
            if (m_UrlMap.ContainsKey(includeKey))
            {
                url = m_UrlMap[includeKey];
            }
            else if (m_UrlMap.ContainsKey(DEFAULT_KEY))
            {
                url = m_UrlMap[DEFAULT_KEY];
            }

            return url;
        }
    }
}
