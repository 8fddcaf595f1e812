/*
 * Picks a display language code, loads that language's key/value strings from XML text assets
 * under Resources, and answers string lookups. ChangeLanguageTo is the central path: it saves the
 * chosen SystemLanguage, runs SetupLocalization to work out m_Language from the hardware or custom
 * locale, the dialect table and the Localization_Settings XML, then runs LoadStrings to rebuild
 * the string table and raises LocaleChanged. GetLocalizedString first checks overwrite entries
 * from a static config fetched through DataServerClient, then suffixed and plain keys in the
 * table, and finally spaces out East Asian punctuation. The singleton, the active config and the
 * reachability callback are static and shared by every caller.
 */
using UnityEngine;
using TelraTia.JsonUtilities;
using Mono.Xml;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class LocalizationManager
{
    /// <summary>
    /// Each of these characters gets a space appended after it by SpaceSpecialLanguages when the
    /// current language is one of the eSpecialLanguageCode names.
    /// </summary>
    private readonly char[] SpecialLanguagesPunctuation = new char[] { '。', '、', 'ー', '，' };
    /// <summary>
    /// Target language and country for one entry of the dialect override table; SetupLocalization
    /// copies both codes and also persists Locale as the custom locale.
    /// </summary>
    public class LanguageDialectOverride
    {
        public string LanguageCode;
        public string CountryCode;

        public LanguageDialectOverride(string languageCode, string countryCode)
        {
            this.LanguageCode = languageCode;
            this.CountryCode = countryCode;
        }

        /// <summary>
        /// Joins the codes with an underscore and uppercases the result, so ("PT", "BR") gives
        /// "PT_BR" and ("ZH-HANT", "TW") gives "ZH-HANT_TW".
        /// </summary>
        public string Locale { get { return (LanguageCode + "_" + CountryCode).ToUpper(); } }
    }

    private const string CUSTOM_LOCALE_DIALECT_KEY = "LOCALIZATION_CUSTOM_LOCALE_DIALECT";
    private const string CUSTOM_LOCALE_KEY = "LOCALIZATION_CUSTOM_LOCALE";
    private const string DEBUDGE_TAG = "LOCALIZATION";
    private const string DEFAULT = "EN";
    private const string FILE = "Strings";
    private const string LANGUAGE_KEY_FORMAT = "{0}_{1}";
    private const string MODULE_KEY = "LocalizationManager";
    private const string PATH = "XML/LocalizedStrings/";
    private const string SAVE_LANG_KEY = "LOCALIZATION_LANGUAGE";
    private const string SETTING_FILE = "Localization_Settings";
    private const string PLATFORM_SUFFIX = "_GOOGLEPLAY";
    private const string FALLBACK_SUFFIX = "_ANDROID";

    /// <summary>
    /// Keys are uppercase dialect strings joined by hyphens; SetupLocalization uppercases the
    /// dialect before looking it up here, so "zh-tw" matches "ZH-TW".
    /// </summary>
    private static readonly Dictionary<string, LanguageDialectOverride> LANGUAGE_DIALECT_OVERRIDE = new Dictionary<string, LanguageDialectOverride>()
    {
        { "EN-AU", new LanguageDialectOverride(DEFAULT, "AU") },
        { "EN-CA", new LanguageDialectOverride(DEFAULT, "CA") },
        { "EN-GB", new LanguageDialectOverride(DEFAULT, "GB") },
        { "EN-IN", new LanguageDialectOverride(DEFAULT, "IN") },
        { "ES-MX", new LanguageDialectOverride("ES", "MX") },
        { "FR-CA", new LanguageDialectOverride("FR", "CA") },
        { "FR-FR", new LanguageDialectOverride("FR", "FR") },
        { "PT-BR", new LanguageDialectOverride("PT", "BR") },
        { "ZH-CN", new LanguageDialectOverride("ZH", "CN") },
        { "ZH-HANT-CN", new LanguageDialectOverride("ZH-HANT", "CN") },
        { "ZH-HANT-HK", new LanguageDialectOverride("ZH-HANT", "HK") },
        { "ZH-HANT-MO", new LanguageDialectOverride("ZH-HANT", "MO") },
        { "ZH-HANT-SG", new LanguageDialectOverride("ZH-HANT", "SG") },
        { "ZH-HANT-TW", new LanguageDialectOverride("ZH-HANT", "TW") },
        { "ZH-HK", new LanguageDialectOverride("ZH-HANT", "HK") },
        { "ZH-MO", new LanguageDialectOverride("ZH-HANT", "MO") },
        { "ZH-SG", new LanguageDialectOverride("ZH-HANT", "SG") },
        { "ZH-TW", new LanguageDialectOverride("ZH-HANT", "TW") }
    };

    public enum eCountryCodes
    {
        US = 0, // United States
        ES,
        PT,
        EU,     // European Union
        CA,     // Canada
        LA,     // Latin America
        RU,     // Russia
        DE,     // Germany
        IT,     // Italy
        JA,     // Japan
        KO,     // Korea
        TR,     // Turkey
        NL,     // Netherlands
        CS,     // Czech
        UK,     // United Kingdom
        CN,     // China
        HK,     // Hong Kong
    }
    /// <summary>
    /// SpaceSpecialLanguages compares m_Language with these names, so only the exact names
    /// "ZH_HANT", "ZH", "JA" and "NONE" trigger punctuation spacing; the ZH_HANT name is also the
    /// code returned for Traditional Chinese.
    /// </summary>
    public enum eSpecialLanguageCode
    {
        NONE,
        ZH_HANT,
        ZH,
        JA,
    }

    private static LocalizationManager m_Instance = null;
    private static LandanoInternetReachability.OnReacheabiltyChanged m_InternetReachabilityCallback;
    /// <summary>
    /// Stays null until LoadStrings or AddStringsFromLocalizedXMLFile creates it;
    /// GetLocalizedString returns the key unchanged while it is null.
    /// </summary>
    private Hashtable m_StringsList = null;
    /// <summary>
    /// Static and shared by all instances; it is replaced only when a JSON file is available from
    /// DataServerClient, and it supplies the overwrite entries that GetLocalizedString checks
    /// before the bundled strings.
    /// </summary>
    private static Localization.LocalizationConfig.Entry m_ActiveConfig = Localization.LocalizationConfig.Entry.Empty;
    /// <summary>
    /// Held only in memory and not persisted, unlike CustomLocale and CustomLocaleDialect, so it
    /// has to be set again before each ChangeLanguageTo call that should use the custom locale.
    /// </summary>
    private bool m_UseCustomLocale = false;
    private string m_CustomLocale = null;
    private string m_CustomLocaleDialect = null;

    #region Languages

    public string DefaultLanguage { get { return m_DefaultLanguage; } }
    public string BaseLanguage { get { return m_BaseLanguage; } }
    public string BaseLanguageFallback { get { return m_BaseLanguageFallback; } }
    public string Language { get { return m_Language; } }

    // Variables related to languages: 
    protected SystemLanguage m_CurrentSystemLanguage = SystemLanguage.Unknown;
    protected string m_BaseLanguage = DEFAULT;
    protected string m_BaseLanguageFallback = string.Empty;
    protected string m_DefaultLanguage = DEFAULT;
    protected string m_Language = DEFAULT;

    private event System.Action m_LocaleChanged;

    /// <summary>
    /// Whether or not the app is currently overriding the hardware locale with a custom locale
    /// </summary>
    public bool UseCustomLocale { get { return m_UseCustomLocale; } set { m_UseCustomLocale = value; } }

    public event System.Action LocaleChanged { add { m_LocaleChanged += value; } remove { m_LocaleChanged -= value; } }
    #endregion

    #region Errors

    /// <summary>
    /// Private, so instances come only from the Instance getter; the constructor itself stores the
    /// new object in m_Instance, which is why the getter can discard the result of new.
    /// </summary>
    private LocalizationManager()
    {
        m_Instance = this;
    }

    #endregion

    #region Static Constructors

    /// <summary>
    /// Gets the instance of the Instance's singleton
    /// </summary>
    public static LocalizationManager Instance
    {
        get
        {
            // Lazy creation with no locking, so the first access creates the singleton.
            if (m_Instance == null)
            {
                new LocalizationManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Whether or not Instance is null
    /// </summary>
    public static bool IsInstanceNull {
        get {
            return m_Instance == null;
        }
    }


	/// <summary>
	/// User defined string locale that is used when UseCustomLocale is true.
	/// Format is {Language Country} i.e. "EN US".
	/// </summary>
	public string CustomLocale
	{
		get {
			// On first read this loads the saved value, falling back to the hardware locale, and
			// writes it back through the setter, so reading the property can also create the
			// PlayerPrefs entry.
			if (m_CustomLocale == null) {
				CustomLocale = PlayerPrefs.GetString(LocalizationManager.CUSTOM_LOCALE_KEY, HardwareManager.Instance.HardwareLocale);
			}
			return m_CustomLocale;
		}
        protected set {
			m_CustomLocale = value;
			// A null value is stored as an empty string, so the getter never reloads from
			// PlayerPrefs after a set.
			if (m_CustomLocale == null) {
				m_CustomLocale = string.Empty;
			}

			PlayerPrefs.SetString(LocalizationManager.CUSTOM_LOCALE_KEY, m_CustomLocale);
		}
	}

	/// <summary>
	/// User defined string locale dialect that is used when UseCustomLocale is true.
	/// Format is {Language}-{Country} i.e. "ZH-TW".
	/// </summary>
	public string CustomLocaleDialect {
		get {
			if (m_CustomLocaleDialect == null) {
				// Same lazy load and write-back as CustomLocale, but the fallback is the hardware
				// language.
				CustomLocaleDialect = PlayerPrefs.GetString(LocalizationManager.CUSTOM_LOCALE_DIALECT_KEY, HardwareManager.Instance.HardwareLanguage);
			}
			return m_CustomLocaleDialect;
		}
        protected set {
			m_CustomLocaleDialect = value;
			if (m_CustomLocaleDialect == null) {
				m_CustomLocaleDialect = string.Empty;
			}

			PlayerPrefs.SetString(LocalizationManager.CUSTOM_LOCALE_DIALECT_KEY, m_CustomLocaleDialect);
		}
	}

    /// <summary>
    /// Reports the current system language.
    /// </summary>
    public SystemLanguage CurrentSystemLanguage { get { return m_CurrentSystemLanguage; } }

    private static void UpdateConfig(bool fromCached = false)
    {
        // With fromCached true this only reads whatever is already cached; otherwise it starts a
        // request, and DataServerCallback later calls back here with fromCached true to apply the
        // downloaded file.
        JSONFile file = (fromCached) ? DataServerClient.Instance.CachedJSONFileForKey(MODULE_KEY) : DataServerClient.Instance.GetJSONFileForKey(MODULE_KEY, DataServerCallback);

        if (file == null)
        {
            return;
        }

        // A missing file leaves the previous config in place, so any overwrites that were already
        // loaded survive a failed fetch.
        m_ActiveConfig = Localization.LocalizationConfig.Entry.FromHashtable(file.Values);
    }

    private static void OnInternetStatusChanged(bool isReachable)
    {
        if (isReachable)
        {
            // Each time connectivity returns, a fresh request is made, and the config is applied
            // only if DataServerCallback sees a response with data and no error.
            DataServerClient.Instance.GetJSONFileForKey(LocalizationManager.MODULE_KEY, DataServerCallback);
        }
    }

    private static void DataServerCallback(DataServerRequest request)
    {
        if (!request.DidError && request.Data != null)
        {
            // Re-reads through the cache path instead of using request.Data directly.
            UpdateConfig(true);
        }
    }

    ~LocalizationManager()
    {
        m_Instance = null;
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Call to initialize the localization manager with the system language settings in the device.
    /// </summary>
    public void InitWithDeviceLanguage()
    {
        // The language is loaded before the reachability callback is registered and before cached
        // overwrites are applied, so strings are usable even when no config has been cached yet.
        ChangeLanguageTo(GetApplicationSystemLanguage());
        m_InternetReachabilityCallback = new LandanoInternetReachability.OnReacheabiltyChanged(OnInternetStatusChanged);
        LandanoInternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);
        // Applies any overwrites already cached; a network refresh happens only later through
        // OnInternetStatusChanged.
        UpdateConfig(true);
    }

    /// <summary>
    /// Call to initialize the localization manager with the language saved on the device.
    /// </summary>
    public void InitWithSavedLanguage()
    {
        // The saved value is the int form of SystemLanguage written by ChangeLanguageTo; when
        // nothing is saved, the device language is used instead.
        ChangeLanguageTo((SystemLanguage)SaveManager.Instance.Load(SAVE_LANG_KEY, (int)GetApplicationSystemLanguage()));
        m_InternetReachabilityCallback = new LandanoInternetReachability.OnReacheabiltyChanged(OnInternetStatusChanged);
        LandanoInternetReachability.Instance.RegisterCallback(m_InternetReachabilityCallback);
        UpdateConfig(true);
    }

    public void SetDefaultLanguageAndLocale(SystemLanguage defaultLanguage, string defaultLocale)
    {
        // Runs only on a first launch with no saved language; ChangeLanguageTo then saves both the
        // language and the locale, so on later launches the saved values take over.
        if (!SaveManager.Instance.ContainsKey(SAVE_LANG_KEY))
        {
            ChangeLanguageTo(defaultLanguage, defaultLocale);
        }

        // When the first branch ran, the CustomLocale setter has already written this key, so this
        // branch only sets the locale where a language was saved but no locale was.
        if (!PlayerPrefs.HasKey(CUSTOM_LOCALE_KEY))
        {
            PlayerPrefs.SetString(CUSTOM_LOCALE_KEY, defaultLocale);
            m_CustomLocale = defaultLocale;
        }
    }

    /// <summary>
    /// Gets the current system language for the device.
    /// </summary>
    public SystemLanguage GetApplicationSystemLanguage()
    {
        var language = SystemLanguage.Unknown;
        // Queries java.util.Locale through the Android bridge; getDisplayLanguage with Locale.US
        // gives the English name, such as "Japanese", which is then matched against the
        // SystemLanguage names.
        var androidLocaleClass = new AndroidJavaClass("java/util/Locale");
        var localeInstance = androidLocaleClass.CallStatic<AndroidJavaObject>("getDefault");
        var localeUs = androidLocaleClass.GetStatic<AndroidJavaObject>("US");
        string sysLanguage = localeInstance.Call<string>("getDisplayLanguage", localeUs);
        try
        {
            // Enum.Parse is case-sensitive and needs an exact member name, so a display name with
            // no matching SystemLanguage member throws and ends up as Unknown.
            language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), sysLanguage);
        }
        catch
        {
            language = SystemLanguage.Unknown;
        }
        return language;
    }

    /// <summary>
    /// Call to change the current language.
    /// </summary>
    public void ChangeLanguageTo(SystemLanguage language)
    {
        // The language is stored and saved before SetupLocalization, because GetLanguageCode reads
        // m_CurrentSystemLanguage to pick the code.
        m_CurrentSystemLanguage = language;
        SaveManager.Instance.Save(SAVE_LANG_KEY, (int)language);
        // SetupLocalization has to finish before LoadStrings, since LoadStrings picks its folder
        // from the m_Language value set there.
        SetupLocalization();
        LoadStrings();
        // Subscribers run after the new table is fully loaded, so lookups made from a handler see
        // the new language.
        SafeInvoke(m_LocaleChanged);
    }

    /// <summary>
    /// Call to change the current language and string locale
    /// </summary>
    public void ChangeLanguageTo(SystemLanguage language, string locale)
    {
        // The locale is persisted before the language change so that SetupLocalization reads it
        // when UseCustomLocale is true.
        CustomLocale = locale;
        ChangeLanguageTo(language);
    }

    /// <summary>
    /// Returns the localized string. Use the overload to pass a default string if no string is found for the key.
    /// </summary>
    /// <returns>Localized string.</returns>
    /// <param name="key">Key.</param>
    public string GetLocalizedString(string key)
    {
        // A null key becomes an empty string only for the return value; the lookups below still
        // use the original key.
        string localizedValue = (key ?? string.Empty);

        if (m_StringsList == null)
        {
            Debudge.LogWarning(MODULE_KEY, "No file loaded!");
            return localizedValue;
        }

        // Builds the language-scoped overwrite key, so m_Language "FR" and key "TITLE" give
        // "FR_TITLE".
        string keyForLanguage = string.Format(LANGUAGE_KEY_FORMAT, m_Language, key);
        // Lookups run in a fixed order and the first hit wins: "FR_TITLE" in the overwrites,
        // "TITLE" in the overwrites, "TITLE_" plus the uppercased project identifier,
        // "TITLE_GOOGLEPLAY", "TITLE_ANDROID", and finally "TITLE" in the loaded table; if nothing
        // matches, the key itself is returned.
        if (m_ActiveConfig.LocalizationOverwrites.ContainsKey(keyForLanguage))
        {
            localizedValue = m_ActiveConfig.LocalizationOverwrites[keyForLanguage];
        }
        else if (m_ActiveConfig.LocalizationOverwrites.ContainsKey(key))
        {
            localizedValue = m_ActiveConfig.LocalizationOverwrites[key];
        }
        else if (!string.IsNullOrEmpty(UniqueProjectIdentifier.GlobalIdentifier) && m_StringsList.ContainsKey(key + "_" + UniqueProjectIdentifier.GlobalIdentifier.ToUpper()))
        {
            // this is a case where the project has something custom for a particular language
            localizedValue = (string)m_StringsList[key + "_" + UniqueProjectIdentifier.GlobalIdentifier.ToUpper()];
        }
        else if (m_StringsList.ContainsKey(key + PLATFORM_SUFFIX))
        {
            localizedValue = (string)m_StringsList[key + PLATFORM_SUFFIX];
        }
        else if (m_StringsList.ContainsKey(key + FALLBACK_SUFFIX))
        {
            localizedValue = (string)m_StringsList[key + FALLBACK_SUFFIX];
        }
        else if (m_StringsList.ContainsKey(key))
        {
            localizedValue = (string)m_StringsList[key];
        }
        else
        {
            Debudge.LogWarningFormat(MODULE_KEY, "String not found for key: {0}", key);
        }

        // Spacing is applied to every result, including overwrite values and the key returned when
        // no entry matches.
        SpaceSpecialLanguages(ref localizedValue);

        return localizedValue;
    }

    /// <summary>
    /// Adds a XML file to the localization manager's string dictionary. The key value pairs in this file
    /// will be AUGMENTED to any existing strings already in the localization manager. If the manager already
    /// has one of these keys already, the new value will override the value the manager currently has.
    /// </summary>
    /// <param name="xmlTextAsset">Xml text asset.</param>
    public void AddStringsFromLocalizedXMLFile (TextAsset xmlTextAsset)
    {
        AddStringsFromLocalizedXMLFile(xmlTextAsset.text);
    }

    /// <summary>
    /// Adds a XML file to the localization manager's string dictionary. The key value pairs in this file
    /// will be AUGMENTED to any existing strings already in the localization manager. If the manager already
    /// has one of these keys already, the new value will override the value the manager currently has.
    /// </summary>
    /// <param name="xmlFile">Xml text.</param>
    public void AddStringsFromLocalizedXMLFile (string xmlFile)
    {
        // Strings added here are merged into the current table, but the next ChangeLanguageTo
        // clears it in LoadStrings, so they have to be added again after each language change.
        if (m_StringsList == null)
        {
            m_StringsList = new Hashtable();
        }
        LoadKeyValuePairs(xmlFile);
    }

    /// <summary>
    /// Retrieves the language code given the system language
    /// </summary>
    public string GetLanguageCodeFromSystemLanguage(SystemLanguage language, string detectedLanguageCode = "")
    {
        // detectedLanguageCode matters only for SystemLanguage.Chinese; any language not listed
        // below, English and Unknown included, maps to "EN".
        string languageCode = string.Empty;
        switch (language)
        {
            case SystemLanguage.Italian:
                {
                    languageCode = "IT";
                    break;
                }
            case SystemLanguage.Japanese:
                {
                    languageCode = "JA";
                    break;
                }
            case SystemLanguage.Korean:
                {
                    languageCode = "KO";
                    break;
                }
            case SystemLanguage.Turkish:
                {
                    languageCode = "TR";
                    break;
                }
            case SystemLanguage.Polish:
                {
                    languageCode = "PL";
                    break;
                }
            case SystemLanguage.Portuguese:
                {
                    languageCode = "PT";
                    break;
                }
            case SystemLanguage.Russian:
                {
                    languageCode = "RU";
                    break;
                }
            case SystemLanguage.Spanish:
                {
                    languageCode = "ES";
                    break;
                }
            case SystemLanguage.Swedish:
                {
                    languageCode = "SV";
                    break;
                }
            case SystemLanguage.Arabic:
                {
                    languageCode = "AR";
                    break;
                }
            case SystemLanguage.ChineseTraditional:
                {
                    languageCode = eSpecialLanguageCode.ZH_HANT.ToString();
                    break;
                }
            case SystemLanguage.ChineseSimplified:
                {
                    languageCode = "ZH";
                    break;
                }
            case SystemLanguage.Chinese:
                {
                    // Both spellings are accepted: "ZH-HANT" comes from the dialect override table
                    // and "ZH_HANT" is the enum name, so a Chinese device with dialect "ZH-TW"
                    // gets "ZH_HANT".
                    if (detectedLanguageCode == "ZH-HANT" || detectedLanguageCode == eSpecialLanguageCode.ZH_HANT.ToString())
                    {
                        languageCode = eSpecialLanguageCode.ZH_HANT.ToString();
                    }
                    else
                    {
                        languageCode = "ZH";
                    }
                    break;
                }
            case SystemLanguage.Danish:
                {
                    languageCode = "DA";
                    break;
                }
            case SystemLanguage.Dutch:
                {
                    languageCode = "NL";
                    break;
                }
            case SystemLanguage.French:
                {
                    languageCode = "FR";
                    break;
                }
            case SystemLanguage.German:
                {
                    languageCode = "DE";
                    break;
                }
            default:
                {
                    languageCode = DEFAULT;
                    break;
                }
        }
        return languageCode;
    }

    #endregion
    #region Private  Methods
    private static void SafeInvoke(System.Action action)
    {
        if (action != null) {
            action.Invoke();
        }
    }

    private void SpaceSpecialLanguages(ref string oldText)
    {
        // Walks the enum names and stops at the first one that equals the current language; if
        // none match, the text comes back unchanged.
        foreach (eSpecialLanguageCode languageCode in System.Enum.GetValues(typeof(eSpecialLanguageCode)))
        {
            if (LocalizationManager.Instance.Language == languageCode.ToString())
            {
                // Format the string by adding a space to the punctuation.  This will let the correct font character map
                // be used in place of the Western punctuation.
                string newText = string.Empty;
                // Builds a new string with a space after each listed punctuation character, so
                // "A。B" becomes "A。 B"; other characters are copied as they are.
                foreach (char c in oldText)
                {
                    newText += c;
                    foreach (char punctuationCharacter in SpecialLanguagesPunctuation)
                    {
                        if (c == punctuationCharacter)
                        {
                            // add a space after the punctuation
                            newText += " ";
                        }
                    }
                }

                if (newText != null)
                {
                    oldText = newText;
                }
                break;
            }
        }
    }

    private void SetupLocalization()
    {
        // The hardware locale has the form language_country and the dialect has the form
        // language-country; a custom locale replaces both only when UseCustomLocale is set.
        string language = HardwareManager.Instance.HardwareLocale;
        string dialect = HardwareManager.Instance.HardwareLanguage;
        if (UseCustomLocale)
        {
            language = CustomLocale;
            dialect = CustomLocaleDialect;
        }

        string languageCode = language;
        string countryCode = language;
        // Splits at the last underscore, so "en_US" gives "EN" and "US"; with no underscore, both
        // codes hold the whole string, and in that case they are not uppercased.
        int underscoreIndex = language.LastIndexOf("_");
        if (underscoreIndex >= 0)
        {
            languageCode = language.Substring(0, underscoreIndex).ToUpper();
            countryCode = language.Substring(underscoreIndex + 1).ToUpper();
        }

        // A known dialect replaces both codes and persists them as the custom locale and dialect
        // even when UseCustomLocale is false, so a later switch to the custom locale starts from
        // the detected dialect.
        if (LANGUAGE_DIALECT_OVERRIDE.ContainsKey(dialect.ToUpper()))
        {
            languageCode = LANGUAGE_DIALECT_OVERRIDE[dialect.ToUpper()].LanguageCode;
            countryCode = LANGUAGE_DIALECT_OVERRIDE[dialect.ToUpper()].CountryCode;
            CustomLocale = LANGUAGE_DIALECT_OVERRIDE[dialect.ToUpper()].Locale;
            CustomLocaleDialect = languageCode;
        }

        m_BaseLanguageFallback = string.Empty;
        // The code comes from m_CurrentSystemLanguage, and languageCode is used only to tell
        // Traditional from Simplified Chinese; the settings file below may then replace it.
        m_Language = GetLanguageCode(languageCode);
        string settingsPath = PATH + SETTING_FILE;
        // Without a settings asset, m_Language stays as the code computed above, and
        // m_BaseLanguage and m_DefaultLanguage keep their previous values.
        TextAsset localizationSettings = Resources.Load(settingsPath) as TextAsset;

        if (localizationSettings != null)
        {
            var parser = new SecurityParser();
            parser.LoadXml(localizationSettings.text);

            SecurityElement settings = parser.ToXml();
            bool languageFound = false;

            if (settings.Children != null)
            {
                int langIndex = 0;
                foreach (SecurityElement element in settings.Children)
                {
                    // The first child always counts as the default; a later child also counts when
                    // its default attribute parses as true, which bool.Parse requires to be "true"
                    // or "false", ignoring case.
                    bool isDefault = (langIndex == 0) || (!string.IsNullOrEmpty(element.Attribute("default")) && bool.Parse(element.Attribute("default")));
                    string fallback = (!string.IsNullOrEmpty(element.Attribute("fallback"))) ? element.Attribute("fallback") : string.Empty;
                    // m_BaseLanguage is overwritten on every child, so after the loop it holds the
                    // matched entry's code, or the last child's code until the not-found branch
                    // below replaces it.
                    m_BaseLanguage = element.Attribute("code");
                    languageFound = m_BaseLanguage == m_Language;

                    if (element.Tag == "lang")
                    {
                        // Children are read only for the matching entry or for a default entry; a
                        // default entry sets m_DefaultLanguage, and a matching entry sets
                        // m_Language.
                        if (languageFound || isDefault)
                        {
                            if (isDefault)
                            {
                                m_DefaultLanguage = m_BaseLanguage;
                            }
                            if (!string.IsNullOrEmpty(fallback))
                            {
                                m_BaseLanguageFallback = fallback;
                            }

                            if (element.Children != null)
                            {
                                foreach (SecurityElement childNode in element.Children)
                                {
                                    string childTag = childNode.Tag;
                                    string childText = childNode.Text;
                                    // A defaultcode child sets the code, and the search goes on so
                                    // that a later country child can still replace it.
                                    if (childTag == "defaultcode")
                                    {
                                        if (isDefault)
                                        {
                                            m_DefaultLanguage = childText;
                                        }
                                        if (languageFound)
                                        {
                                            m_Language = childText;
                                        }
                                    }
                                    // A country child whose code attribute equals the country code
                                    // takes priority; for example, with country "BR" under the
                                    // matching lang element, m_Language becomes that child's text
                                    // and the search of children ends.
                                    if (childTag == "country" && childNode.Attribute("code") == countryCode)
                                    {
                                        if (isDefault)
                                        {
                                            m_DefaultLanguage = childText;
                                        }
                                        if (languageFound)
                                        {
                                            m_Language = childText;
                                        }
                                        break;
                                    }
                                }
                            }

                            // Stops at the first matching entry, so a later default entry cannot
                            // change m_DefaultLanguage after a match.
                            if (languageFound)
                            {
                                break;
                            }
                        }
                    }
                    ++langIndex;
                }
            }            

            // When no lang element matches the code, both the base and current language fall back
            // to the default, which is "EN" unless a default entry changed it.
            if (!languageFound && !string.IsNullOrEmpty(m_DefaultLanguage))
            {
                m_BaseLanguage = m_DefaultLanguage;
                m_Language = m_DefaultLanguage;
            }
        }
    }

    // Load into memory all the strings on the file.
    private void LoadStrings()
    {
        // Initialize..
        if (m_StringsList != null)
        {
            // Clearing rather than merging means strings added earlier through
            // AddStringsFromLocalizedXMLFile are dropped on every language change.
            m_StringsList.Clear();
        }
        else
        {
            m_StringsList = new Hashtable();
        }

        // Open the file. First attempt to select at least two caracters.
        string selectedFile = PATH + m_Language + "/" + FILE;
        // The path is XML/LocalizedStrings/<code>/Strings, for example
        // "XML/LocalizedStrings/FR/Strings".
        TextAsset localizedFile = Resources.Load(selectedFile) as TextAsset;
        // Codes longer than two characters retry with their first two characters, so "ZH_HANT"
        // falls back to the "ZH" folder.
        if (localizedFile == null && m_Language.Length > 2)
        {
            string languageCode = m_Language.Substring(0, 2);
            selectedFile = PATH + languageCode + "/" + FILE;
            localizedFile = Resources.Load(selectedFile) as TextAsset;
        }

        // The English folder is the last fallback, and it is built from a literal path instead of
        // the PATH constant.
        if (localizedFile == null)
        {
            // Couldn't find the language file : default to english
            selectedFile = "XML/LocalizedStrings/EN" + "/" + FILE;
            localizedFile = Resources.Load(selectedFile) as TextAsset;
        }

        // Search in Localization Parts of all the languages to overwrite any Localization
        UnityEngine.Object[] allLanguagesParts = Resources.LoadAll(PATH + m_Language);
        if (allLanguagesParts != null && allLanguagesParts.Length > 0)
        {
            foreach (TextAsset textAsset in allLanguagesParts)
            {
                if (textAsset != null)
                {
                    if (localizedFile != null)
                    {
                        // Resources returns the same object for the same asset, so a reference
                        // comparison is enough to spot the main file.
                        if (textAsset != localizedFile) // don't add base language file since it will be added later
                        {
                            LoadKeyValuePairs(textAsset);                            
                        }
                    }
                    else
                    {
                        LoadKeyValuePairs(textAsset);
                    }
                }
            }
        }
        
        // We desire that the base language's strings get added last because the new,
        // localized strings should overwrite any existing strings
        LoadKeyValuePairs(localizedFile);
    }

    #region Parsing

    // Retrieves the language code given the system language
    private string GetLanguageCode (string detectedLanguageCode)
    {
        return GetLanguageCodeFromSystemLanguage(m_CurrentSystemLanguage, detectedLanguageCode);
    }

    private void LoadKeyValuePairs (string xmlText)
    {
        if (xmlText != null)
        {
            var parser = new SecurityParser();
            // Expects a root that holds LocalizedString elements, each with a Key child and a
            // Value child.
            parser.LoadXml(xmlText);

            SecurityElement contentRoot = parser.ToXml();
            // Get the Content Node and Page. We need them to parse the Subsections later.
            int index = -1;
            // index starts at -1 and is passed by reference, so each call carries on from the
            // previous one; the first null result means the document has no LocalizedString
            // entries.
            SecurityElement e1_contentPage = contentRoot.GetNextElementWithTag("LocalizedString", ref index);
            if (e1_contentPage == null)
            {
                return;
            }

            // Entries without a Key or Value child are skipped, while an empty Value is still
            // stored.
            do
            {
                // Get the value of each page.
                SecurityElement keyElement = e1_contentPage.SearchForChildByTag("Key");
                SecurityElement valueElement = e1_contentPage.SearchForChildByTag("Value");

                if (keyElement != null && valueElement != null)
                {
                    string key = keyElement.Text;
                    string value = valueElement.Text;
                    // Turns the two-character sequence backslash-n in the XML text into a real
                    // newline.
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = value.Replace("\\n", "\n");
                    }

                    // Removing before adding makes the last file loaded win for a duplicate key.
                    if (m_StringsList.ContainsKey(key))
                    {
                        // if we already have the selected key in our string list, remove it first
                        m_StringsList.Remove(key);
                        m_StringsList.Add(key, value);
                    }
                    else
                    {
                        m_StringsList.Add(key, value);
                    }
                }

                // The loop ends when no further LocalizedString element is found.
                e1_contentPage = contentRoot.GetNextElementWithTag("LocalizedString", ref index);
            } while (e1_contentPage != null);
        }
    }

    private void LoadKeyValuePairs (TextAsset xmlTextAsset)
    {
        LoadKeyValuePairs(xmlTextAsset.text);
    }
    #endregion
    #endregion
}
