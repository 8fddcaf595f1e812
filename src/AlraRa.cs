using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The telemetry wrapper: events and debug events with their parameters go to the log, reported under the
/// context of the view on top of the flow. LandanoTelemetryWrapper is the same wrapper under another name.
/// </summary>
public class AlraRa : SingletonComponent<AlraRa>
{
	#region Public Methods
	/// <summary>
	/// The context of the view on top of the flow, or null.
	/// </summary>
	public TelemetryContext GetCurrentContext()
	{
		return FlowManager.IsInstanceNull ? null : FlowManager.Instance.CurrentViewNode;
	}

	/// <summary>
	/// Logs a named event with its parameters.
	/// </summary>
	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		LogDebug("Event " + eventName, parameters);
	}

	/// <summary>
	/// Logs an event of the given type with its parameters.
	/// </summary>
	public static void LogDebug(string logType, Dictionary<string, string> parameters)
	{
		StringBuilder builder = new StringBuilder("[" + logType + "]");
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				builder.Append(' ').Append(parameter.Key).Append('=').Append(parameter.Value);
			}
		}
		Debug.Log(builder.ToString());
	}
	#endregion
}
