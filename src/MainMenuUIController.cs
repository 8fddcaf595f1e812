using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainMenuUIController : Observer
{
    private const string GO_TO_SETTINGS = "GO_TO_SETTINGS";

    [SerializeField]
    private List<UIPanel> m_Panels = new List<UIPanel>();

    [SerializeField]
    private UIButton m_SettingsButton;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (!MoreAppsManager.IsInstanceNull)
        {
            MoreAppsManager.Instance.HideMoreAppsButtonImmediately(true);
        }
    }

    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        if (m_SettingsButton.IsFired(aSubject, aArgs))
        {
            FlowManager.Instance.TriggerAction(GO_TO_SETTINGS, null, null, LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Show UI
    /// </summary>
    public void Show()
    {
        foreach (var panel in m_Panels)
        {
            // Only show the open panel when it's active
            if (panel != null && panel.isActiveAndEnabled)
            {
                panel.Show(true, true);
            }
        }

        // show the more apps button after the UI animates in
        MoreAppsManager.Instance.ShowMoreAppsButton("MainMenu", "Prefabs/MoreApps/MoreAppsButtonTopLeft");
    }

    /// <summary>
    /// Hide UI
    /// </summary>
    public void Hide()
    {
        foreach (var panel in m_Panels)
        {
            panel.Hide(true, true);
        }

        // hide the more apps button as the UI animates out
        MoreAppsManager.Instance.HideMoreAppsButton();
    }
}
