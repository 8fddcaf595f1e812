/*
 * Reads a tray element of recipe data. The tray and tab prefab names come from its attributes,
 * then one BakingStepScrollData is built for each ScrollData child and stored under that data's
 * name. The constructor does all the loading, and read-only properties give access afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class BakingTrayData
{
    protected const string DEFAULT_TRAY_PREFAB = "DefaultTray";

    public const string TAB_PREFAB_PATH = "Tray/ButtonGroup/";

    // Data tags
    protected const string PREFAB_PATH_ATTRIBUTE_TAG = "prefab";
    protected const string TABS_PREFAB_ATTRIBUTE_TAG = "tabsPrefab";
    protected const string ELEMENT_SCROLLDATA = "ScrollData";

    // Global tray data attributes
    protected string m_TrayPrefabPath = DEFAULT_TRAY_PREFAB;
    /// <summary>
    /// Empty means the tray has no tabs; BakingTrayController then loads no tab group.
    /// </summary>
    protected string m_TrayTabsPrefabPath = string.Empty;
    /// <summary>
    /// Sorted with the default string comparer, so enumeration follows name order rather than
    /// document order.
    /// </summary>
    protected SortedDictionary< string, BakingStepScrollData > m_ScrollDatas = new SortedDictionary< string, BakingStepScrollData >();

    // Property ===============================================================
    public string TrayPrefabName
    {
        get { return m_TrayPrefabPath; }
    }

    public SortedDictionary< string, BakingStepScrollData > ScrollDatas
    {
        get { return m_ScrollDatas; }
    }

    public string TrayTabsPrefabName
    {
        get { return m_TrayTabsPrefabPath; }
    }


    // Constructor ============================================================
    public BakingTrayData(SecurityElement trayElement)
	{
		LoadTrayData(trayElement);
	}

	protected virtual void LoadTrayData(SecurityElement trayElement)
	{
		if (trayElement != null && trayElement.Attributes != null)
		{
			// Missing attributes keep the defaults: DefaultTray for the tray and no tabs.
			if (trayElement.Attributes.ContainsKey(PREFAB_PATH_ATTRIBUTE_TAG))
			{
				m_TrayPrefabPath = trayElement.Attribute(PREFAB_PATH_ATTRIBUTE_TAG);
			}
			if (trayElement.Attributes.ContainsKey(TABS_PREFAB_ATTRIBUTE_TAG))
			{
				m_TrayTabsPrefabPath = trayElement.Attribute(TABS_PREFAB_ATTRIBUTE_TAG);
			}
		}

		ArrayList scrollDatasList = trayElement != null ? trayElement.GetElementsByTagName(ELEMENT_SCROLLDATA) : null;
        if (scrollDatasList != null)
		{
			foreach (SecurityElement scrollDataElement in scrollDatasList)
			{
				LoadScrollData(scrollDataElement);
			}
		}
	}

	protected virtual void LoadScrollData(SecurityElement scrollDataElement)
	{
        if (scrollDataElement != null)
        {
			BakingStepScrollData newScrollData = new BakingStepScrollData(scrollDataElement);
			// Add throws ArgumentException when two ScrollData children share a name. This
			// includes two children with no name, whose IDs are both empty.
			m_ScrollDatas.Add(newScrollData.ID, newScrollData);
        }
	}
}
