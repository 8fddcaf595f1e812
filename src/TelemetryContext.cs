/// <summary>
/// What telemetry events are reported under: the name of the place of the game they happen in.
/// </summary>
public class TelemetryContext
{
	#region Properties
	public string ContextName { get; set; }
	#endregion
}
