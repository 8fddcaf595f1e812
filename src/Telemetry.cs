using System.Collections.Generic;
using TelraTia.Telemetry.Services;
using UnityEngine;

/// <summary>
/// The game's telemetry front: it starts the telemetry services on one object that lives for the whole session.
/// </summary>
public static class Telemetry
{
	#region Fields
	private const string SAVE_MANAGER_KEY = "Telemetry";

	private static GameObject m_ServicesObject;
	#endregion

	#region Public Methods
	/// <summary>
	/// Creates the services' object, adds the Swrve and Mixpanel services to it and starts every service on it.
	/// </summary>
	public static void Initialize()
	{
		if (m_ServicesObject == null)
		{
			m_ServicesObject = new GameObject("Telemetry");
			Object.DontDestroyOnLoad(m_ServicesObject);
			m_ServicesObject.AddComponent<SwrveTelemetryService>();
			m_ServicesObject.AddComponent<MixpanelTelemetryService>();
		}

		foreach (TelemetryService service in m_ServicesObject.GetComponents<TelemetryService>())
		{
			service.Initialize(SAVE_MANAGER_KEY);
		}
		Debug.Log("Telemetry: initialised");
	}
	#endregion
}
