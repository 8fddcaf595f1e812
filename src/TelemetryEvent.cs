using System.Collections.Generic;

/// <summary>
/// One telemetry event: its name and its parameters.
/// </summary>
public class TelemetryEvent
{
	#region Fields
	private Dictionary<string, string> m_Parameters = new Dictionary<string, string>();
	#endregion

	#region Constructors
	public TelemetryEvent(string eventName)
	{
		EventName = eventName;
	}
	#endregion

	#region Properties
	public string EventName { get; private set; }

	public IDictionary<string, string> GetParameters
	{
		get { return m_Parameters; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets the parameter, replacing an earlier value of the same key.
	/// </summary>
	public void AddParameter(string key, string value)
	{
		m_Parameters[key] = value;
	}

	public void ClearParameters()
	{
		m_Parameters.Clear();
	}
	#endregion
}
