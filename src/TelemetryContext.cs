using System.Collections.Generic;

/// <summary>
/// What telemetry events are reported under: the name of the place of the game they happen in.
/// </summary>
public class TelemetryContext
{
	#region Properties
	public string ContextName { get; set; }

	/// <summary>
	/// Whether the events of this context are reported.
	/// </summary>
	public bool TrackTelemetry { get; set; } = true;
	#endregion

	#region Public Methods
	/// <summary>
	/// Reports the event with its parameters under this context.
	/// </summary>
	public void AddEvent(TelemetryEvent telemetryEvent)
	{
		if (TrackTelemetry)
		{
			AlraRa.LogEvent(telemetryEvent.EventName, new Dictionary<string, string>(telemetryEvent.GetParameters));
		}
	}
	#endregion
}
