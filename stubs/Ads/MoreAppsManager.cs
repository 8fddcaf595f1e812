// Stand-in for the cross-promotion ("more apps") plug-in: it has no catalogue to show; each call leaves a log line.
using UnityEngine;

/// <summary>
/// The more-apps button.
/// </summary>
public class MoreAppsManager
{
	private static MoreAppsManager m_Instance;

	public static MoreAppsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new MoreAppsManager();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Loads the button prefab from the path; the prefab is an engine asset, so there is none here.
	/// </summary>
	public void Initialize(string buttonPrefabPath)
	{
		Debug.Log("MoreAppsManager (stand-in): no more-apps catalogue; button " + buttonPrefabPath);
	}

	/// <summary>
	/// Shows the button of the given prefab on a screen; there is no catalogue, so none shows.
	/// </summary>
	public void ShowMoreAppsButton(string screenName, string buttonPrefabPath)
	{
		Debug.Log("MoreAppsManager (stand-in): no more-apps button to show on " + screenName);
	}

	public void HideMoreAppsButton()
	{
		Debug.Log("MoreAppsManager (stand-in): no more-apps button to hide");
	}

	public void HideMoreAppsButtonImmediately(bool destroy)
	{
		Debug.Log("MoreAppsManager (stand-in): no more-apps button to hide");
	}
}
