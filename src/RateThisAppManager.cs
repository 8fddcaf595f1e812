/*
 * Counts completed game loops, in memory for the session and through SaveManager for the player's
 * lifetime, and decides after each loop whether to show a rating dialog. TriggerPopup raises both
 * counters and then checks internet reachability, paid or free settings, lifetime and session
 * minimums and a per-session cap. The dialog shows only when every check passes.
 * HandleRateItPressed opens the configured URL and saves the rated flag. Awake must run before any
 * other call, since it creates the configuration all of them read.
 */
using UnityEngine;

public class RateThisAppManager : SingletonComponent<RateThisAppManager>
{
    #region Constants

    private const string DEBUDGE_TAG = "RateThisApp";

    private const string OPENING_URL_FORMAT = "Opening URL: {0}";

    private const float MINIUMUM_SUPPORTED_IOS_VERSION = 10.3f;

    #endregion

    #region Private Variables

    private TelraTia.RateThisApp.Configurations.RateThisAppConfiguration m_Config;

    /// <summary>
    /// Held in memory only, so it starts at zero each time the component is created, unlike the
    /// saved lifetime count.
    /// </summary>
    private int m_GameLoopsThisSession;

    private int m_TriggersThisSession;

    #endregion

    #region Properties

    public bool IsAppRated
    {
        // Reads storage on every access, so the value lasts across sessions and is false when
        // nothing has been saved.
        get => SaveManager.Instance.Load(SaveKeys.IS_APP_RATED, Defaults.IS_APP_RATED);
        private set => SaveManager.Instance.Save(SaveKeys.IS_APP_RATED, value);
    }

    public int GameLoopsCompletedLifetime
    {
        get => SaveManager.Instance.Load(SaveKeys.LIFETIME_LOOPS, Defaults.LIFETIME_LOOPS);
        private set => SaveManager.Instance.Save(SaveKeys.LIFETIME_LOOPS, value);
    }

    public int GameLoopsCompletedThisSession
    {
        get => m_GameLoopsThisSession;
        private set => m_GameLoopsThisSession = value;
    }

    public int TriggersThisSession
    {
        get => m_TriggersThisSession;
        private set => m_TriggersThisSession = value;
    }

    #endregion

    #region MonoBehavior

    protected override void Awake()
    {
        base.Awake();

        // The configuration starts with its own defaults, and InitializeAppId later sets its app
        // identifier.
        m_Config = ScriptableObject
            .CreateInstance<TelraTia.RateThisApp.Configurations.RateThisAppConfiguration>();
    }

    public override string ToString()
    {
        var fullDetails = string.Format("[RateThisAppManager:\n" +
            "GameLoopsCompletedLifetime={0}\n" +
            "GameLoopsCompletedThisSession={1}\n" +
            "TriggersThisSession={2}]",
            GameLoopsCompletedLifetime, GameLoopsCompletedThisSession, TriggersThisSession);

        return fullDetails;
    }

    #endregion

    #region Init

    public void InitializeAppId(string appId)
    {
        m_Config.AppIdentifier = appId;
    }

    #endregion

    #region API

    public void HandleRateItPressed()
    {
        OpenRateThisAppUrl();
        // Set even when the URL is empty and nothing opens.
        IsAppRated = true;
    }

    public bool TriggerPopup()
    {
        // Both counters rise before the check so the loop just finished counts: with
        // MinLoopsSession 3, the third call sees 3 and passes that gate.
        GameLoopsCompletedThisSession++;
        GameLoopsCompletedLifetime++;

        var shouldShowRateThisApp = ShouldShowRateThisApp();

        if (shouldShowRateThisApp)
        {
            TriggerRateThisApp();
        }

        return shouldShowRateThisApp;
    }

    #endregion

    #region Private Functions

    private bool ShouldShowRateThisApp()
    {
        // The &= operator on bools evaluates every check without short-circuiting, and the result
        // stays true only if all of them pass.
        var canShow = LandanoInternetReachability.Instance.IsInternetReachable;

        canShow &= ShouldShowToUserType();
        canShow &= HasUserCompletedMinLoopsInLifetime();
        canShow &= HasUserCompletedMinLoopsThisSession();
        canShow &= CanBeTriggeredForUserThisSession();

        return canShow;
    }

    private bool HasUserCompletedMinLoopsThisSession()
    {
        return GameLoopsCompletedThisSession >= m_Config.MinLoopsSession;
    }

    private bool HasUserCompletedMinLoopsInLifetime()
    {
        return GameLoopsCompletedLifetime >= m_Config.MinLoopsLifetime;
    }

    private bool CanBeTriggeredForUserThisSession()
    {
        // With MaxPerSession 1, the first trigger sees a count of 0 and passes, and every later
        // call that session fails.
        return TriggersThisSession < m_Config.MaxPerSession;
    }

    private bool ShouldShowToUserType()
    {
        // Any purchased product makes the player count as paid.
        if (IsPaidUser())
        {
            return m_Config.ShowToPaid;
        }
        else
        {
            return m_Config.ShowToFree;
        }
    }

    private void OpenRateThisAppUrl()
    {
        var url = m_Config.Url;

        // A null or empty URL opens nothing.
        if (!string.IsNullOrEmpty(url))
        {
            LogFormat(OPENING_URL_FORMAT, url);
            Application.OpenURL(url);
        }
    }

    private void ShowPrompt()
    {
        var dialogBuilder = new TelraTia.RateThisApp.RateThisAppDialogBuilder();
        dialogBuilder.UseAgeGate = m_Config.UseAgeGate;
        dialogBuilder.Show();
    }

    private void TriggerRateThisApp()
    {
        ShowPrompt();

        // Counted after the prompt is shown, toward the MaxPerSession limit.
        TriggersThisSession++;
    }

    #endregion

    #region Debug

    private static void LogFormat(string format, params string[] args)
    {
        var message = string.Format(format, args);
        Log(message);
    }

    private static void Log(string message)
    {
        Debudge.Log(DEBUDGE_TAG, message);
    }

    private static void LogError(string message)
    {
        Debudge.LogError(DEBUDGE_TAG, message);
    }

    #endregion

    #region Helpers

    private static bool IsPaidUser()
    {
        return InAppStoreController.Instance.HasUserPurchasedProducts();
    }

    #endregion

    #region Private Types

    private static class Defaults
    {
        public const bool IS_APP_RATED = false;
        public const int LIFETIME_LOOPS = 0;
    }

    private static class SaveKeys
    {
        /// <summary>
        /// These strings are the storage keys, so changing one makes previously saved values
        /// unreadable under the new key.
        /// </summary>
        public const string IS_APP_RATED = "IsAppRated";
        public const string LIFETIME_LOOPS = "RateThisAppLoopsComplete";
    }

    #endregion
}
