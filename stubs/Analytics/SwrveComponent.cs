// Stand-in for the Swrve analytics and remote-resource plug-in: no server is reached, so no user resource is
// ever downloaded and every lookup gives its default; each call leaves a log line.
using System;
using UnityEngine;

/// <summary>
/// Holds the SDK object.
/// </summary>
public class SwrveComponent
{
	private static SwrveComponent m_Instance;
	private SwrveSDK m_SDK = new SwrveSDK();

	/// <summary>
	/// Raised once the SDK is initialised.
	/// </summary>
	public static Action m_OnSwrveInitialized;

	public static SwrveComponent Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SwrveComponent();
			}
			return m_Instance;
		}
	}

	public SwrveSDK SDK
	{
		get { return m_SDK; }
	}

	public bool IsInitialized
	{
		get { return m_SDK.Initialised; }
	}

	public void Initialize()
	{
		m_SDK.Initialised = true;
		Debug.Log("SwrveComponent (stand-in): initialised, no server to reach");
		if (m_OnSwrveInitialized != null)
		{
			m_OnSwrveInitialized();
		}
	}
}
