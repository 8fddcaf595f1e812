/*
 * Holds one settings Entry per store name and loads the whole set from JSON text or a file, or
 * writes it back out as JSON. FromFile reads the file and passes the text to FromText, which
 * decodes a top-level object whose members are objects and turns each one into an Entry through
 * Entry.FromHashtable. ToFile goes the other way through Entry.ToHashtable. The four store
 * properties read or replace entries under fixed names and return Entry.Empty when a store has no
 * entry. Keys holds the JSON field names both directions share, so renaming one changes the file
 * format.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using TelraTia.JsonUtilities;

/// <summary>
/// SwrveModuleConfig class
/// It holds key-value data per platform and allows to query them
/// With some helper methods to make it easier
/// </summary>
public class SwrveModuleConfig
{
    /// <summary>
    /// Entry is a value type, so the store properties hand out copies. To change a store's
    /// settings, edit a local copy and then assign it back through the property.
    /// </summary>
    public struct Entry
    {
        /// <summary>
        /// Every field that a JSON object leaves out gets its value from here. EnabledCountryCodes
        /// and LandanoAutoDownloadResources aren't set, so they stay null and false.
        /// </summary>
        public static readonly Entry Empty = new Entry
        {
            AppId = 0,
            AppKey = string.Empty,
            PushNotificationEnabled = false,
            AutoDownloadCampaignsAndResources = false,
            UseUnityId = true,
            TalkEnabled = false,
            ConversationsEnabled = false,
            Enabled = false,
            ResourceVersion = string.Empty,
            LandanoAutoDownloadFrequency = 120.0f,
            LandanoAutoDownloadRefreshUserProperties = false
        };

        public int AppId;
        public string AppKey;
        public bool PushNotificationEnabled;
        public bool AutoDownloadCampaignsAndResources;
        public Single LandanoAutoDownloadFrequency;
        public bool LandanoAutoDownloadResources;
        public bool LandanoAutoDownloadRefreshUserProperties;
        public bool UseUnityId;
        public bool TalkEnabled;
        public bool ConversationsEnabled;
        public bool Enabled;
        public string EnabledCountryCodes;
        public string ResourceVersion;

        /// <summary>
        /// Builds one store's JSON object. Values are boxed as they are, so a null AppKey or
        /// EnabledCountryCodes is stored as a null value rather than left out.
        /// </summary>
        public Hashtable ToHashtable()
        {
            Hashtable table = new Hashtable()
            {
                {Keys.APP_ID, AppId},
                {Keys.APP_KEY, AppKey},
                {Keys.PUSH_NOTIFICATION_ENABLED, PushNotificationEnabled},
                {Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES, AutoDownloadCampaignsAndResources},
                {Keys.USE_UNITY_ID, UseUnityId},
                {Keys.TALK_ENABLED, TalkEnabled},
                {Keys.CONVERSATIONS_ENABLED, ConversationsEnabled},
                {Keys.ENABLED, Enabled},
                {Keys.ENABLED_COUNTRY_CODES, EnabledCountryCodes},
                {Keys.RESOURCE_VERSION, ResourceVersion},
                {Keys.LANDANO_AUTO_DOWNLOAD_FREQUENCY, LandanoAutoDownloadFrequency},
                {Keys.LANDANO_AUTO_DOWNLOAD_RESOURCES, LandanoAutoDownloadResources},
                {Keys.LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES, LandanoAutoDownloadRefreshUserProperties},
            };
            return (table);
        }

        /// <summary>
        /// Starts from a copy of Empty and overwrites only the keys that are present. For example,
        /// {"AppId": 42} gives AppId 42, UseUnityId true, frequency 120, and everything else as in
        /// Empty. The booleans use direct casts, so a value that isn't a boxed bool throws
        /// InvalidCastException. Convert accepts any boxed numeric type.
        /// </summary>
        public static Entry FromHashtable(Hashtable table)
        {
            var entry = Empty;
            if (table.ContainsKey(Keys.APP_ID))
                entry.AppId = Convert.ToInt32(table[Keys.APP_ID]);
            // The as-cast gives null for a non-string value instead of throwing.
            if (table.ContainsKey(Keys.APP_KEY))
                entry.AppKey = table[Keys.APP_KEY] as string;
            if (table.ContainsKey(Keys.PUSH_NOTIFICATION_ENABLED))
                entry.PushNotificationEnabled = (bool)table[Keys.PUSH_NOTIFICATION_ENABLED];
            if (table.ContainsKey(Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES))
                entry.AutoDownloadCampaignsAndResources = (bool)table[Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES];
            if (table.ContainsKey(Keys.USE_UNITY_ID))
                entry.UseUnityId = (bool)table[Keys.USE_UNITY_ID];
            if (table.ContainsKey(Keys.TALK_ENABLED))
                entry.TalkEnabled = (bool)table[Keys.TALK_ENABLED];
            if (table.ContainsKey(Keys.CONVERSATIONS_ENABLED))
                entry.ConversationsEnabled = (bool)table[Keys.CONVERSATIONS_ENABLED];
            if (table.ContainsKey(Keys.ENABLED))
                entry.Enabled = (bool)table[Keys.ENABLED];
            if (table.ContainsKey(Keys.ENABLED_COUNTRY_CODES))
                entry.EnabledCountryCodes = table[Keys.ENABLED_COUNTRY_CODES] as string;
            if (table.ContainsKey(Keys.RESOURCE_VERSION))
                entry.ResourceVersion = table[Keys.RESOURCE_VERSION] as string;
            if (table.ContainsKey(Keys.LANDANO_AUTO_DOWNLOAD_FREQUENCY))
                entry.LandanoAutoDownloadFrequency = Convert.ToSingle(table[Keys.LANDANO_AUTO_DOWNLOAD_FREQUENCY]);
            if (table.ContainsKey(Keys.LANDANO_AUTO_DOWNLOAD_RESOURCES))
                entry.LandanoAutoDownloadResources = (bool)table[Keys.LANDANO_AUTO_DOWNLOAD_RESOURCES];
            if (table.ContainsKey(Keys.LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES))
                entry.LandanoAutoDownloadRefreshUserProperties = (bool)table[Keys.LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES];
            return (entry);
        }

        /// <summary>
        /// Shows only the id, the key and Enabled, for example "[Entry 42 abc True]".
        /// </summary>
        public override string ToString()
        {
            return (string.Format("[Entry {0} {1} {2}]", AppId, AppKey, Enabled));
        }
    }

    /// <summary>
    /// Exact property names in the JSON file, used by both ToHashtable and FromHashtable.
    /// </summary>
    private static class Keys
    {
        public const string APP_ID = "AppId";
        public const string APP_KEY = "AppKey";
        public const string PUSH_NOTIFICATION_ENABLED = "PushNotificationEnabled";
        public const string AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES = "AutoDownloadCampaignsAndResources";
        public const string USE_UNITY_ID = "UseUnityId";
        public const string TALK_ENABLED = "TalkEnabled";
        public const string CONVERSATIONS_ENABLED = "ConversationsEnabled";
        public const string ENABLED = "Enabled";
        public const string ENABLED_COUNTRY_CODES = "EnabledCountryCodes";
        public const string RESOURCE_VERSION = "ResourceVersion";
        public const string LANDANO_AUTO_DOWNLOAD_RESOURCES = "LandanoAutoDownloadResources";
        public const string LANDANO_AUTO_DOWNLOAD_FREQUENCY = "LandanoAutoDownloadFrequency";
        public const string LANDANO_AUTO_DOWNLOAD_REFRESH_USER_PROPERTIES = "LandanoAutoDownloadRefreshUserProperties";
    }

    /// <summary>
    /// Store names used as dictionary keys by the properties, and so also as the top-level JSON
    /// keys.
    /// </summary>
    private static class Platforms
    {
        public const string AMAZON = "Amazon";
        public const string GOOGLE_PLAY = "GooglePlay";
        public const string IOS = "iOS";
        public const string SAMSUNG = "Samsung";
    }

    /// <summary>
    /// Keyed by store name. FromText also keeps entries under any other names found in the JSON,
    /// and ToFile writes all of them back.
    /// </summary>
    private Dictionary<string, Entry> m_Entries;

    public SwrveModuleConfig()
    {
        this.m_Entries = new Dictionary<string, Entry>();
    }

    public Entry Amazon
    {
        // A missing store gives a copy of Empty rather than throwing. Reading never adds an entry.
        get { return (m_Entries.ContainsKey(Platforms.AMAZON) ? m_Entries[Platforms.AMAZON] : Entry.Empty); }
        // Adds the entry or replaces the existing one.
        set { m_Entries[Platforms.AMAZON] = value; }
    }

    public Entry iOS
    {
        get { return (m_Entries.ContainsKey(Platforms.IOS) ? m_Entries[Platforms.IOS] : Entry.Empty); }
        set { m_Entries[Platforms.IOS] = value; }
    }

    public Entry GooglePlay
    {
        get { return (m_Entries.ContainsKey(Platforms.GOOGLE_PLAY) ? m_Entries[Platforms.GOOGLE_PLAY] : Entry.Empty); }
        set { m_Entries[Platforms.GOOGLE_PLAY] = value; }
    }

    public Entry Samsung
    {
        get { return (m_Entries.ContainsKey(Platforms.SAMSUNG) ? m_Entries[Platforms.SAMSUNG] : Entry.Empty); }
        set { m_Entries[Platforms.SAMSUNG] = value; }
    }

    /// <summary>
    /// Reads a file into a SwrveModuleConfig
    /// </summary>
    /// <param name="filePath">Complete filepath to read the config file.</param>
    public static SwrveModuleConfig FromFile(string filePath)
    {
        // A missing file logs a warning and returns an empty config, not null.
        if (File.Exists(filePath))
        {
            string text = File.ReadAllText(filePath);
            // Unlike FromText, exceptions raised while reading the file itself reach the caller.
            return FromText(text);
        }
        UnityEngine.Debug.LogWarning(string.Format("Swrve File not found '{0}'", filePath));
        return (new SwrveModuleConfig());
    }

    public static SwrveModuleConfig FromText(string text)
    {
        var config = new SwrveModuleConfig();
        // Any exception during decoding or conversion is logged, and the config is returned as
        // filled so far: entries added before the failing one are kept.
        try
        {
            // If the text doesn't decode to a top-level object, the cast gives null and the
            // foreach throws. The catch then returns an empty config.
            Hashtable rawEntries = LandanoJson.jsonDecode(text) as Hashtable;
            foreach (DictionaryEntry entry in rawEntries)
            {
                string key = entry.Key as string;
                Hashtable value = entry.Value as Hashtable;
                // Top-level members whose value isn't an object are skipped without a warning.
                if (key != null && value != null)
                {
                    config.m_Entries.Add(key, Entry.FromHashtable(value));
                }
            }
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogWarning("SwrveSDK Error=" + ex);
        }
        return (config);
    }

    /// <summary>
    /// Writes the SwrveModuleConfig to a file
    /// </summary>
    public void ToFile(string filePath)
    {
        // Builds a top-level object that maps each store name to its fields, the same shape
        // FromText reads.
        var hash = new Hashtable();
        foreach (var entry in this.m_Entries)
        {
            hash[entry.Key] = entry.Value.ToHashtable();
        }
        string json = LandanoJson.jsonEncode(hash, true, false);
        // WriteAllText replaces any existing file, and its exceptions are not caught here.
        File.WriteAllText(filePath, json);
    }
}
