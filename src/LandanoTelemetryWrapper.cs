using System.Collections.Generic;

/// <summary>
/// The telemetry wrapper under its framework name: it hands each call to AlraRa, the one implementation.
/// </summary>
public class LandanoTelemetryWrapper : SingletonComponent<LandanoTelemetryWrapper>
{
	#region Public Methods
	public TelemetryContext GetCurrentContext()
	{
		return AlraRa.Instance.GetCurrentContext();
	}

	public void LogEvent(TelemetryEvent telemetryEvent)
	{
		AlraRa.LogEvent(telemetryEvent.EventName, new Dictionary<string, string>(telemetryEvent.GetParameters));
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		AlraRa.LogEvent(eventName, parameters);
	}
	#endregion
}
