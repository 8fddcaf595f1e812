using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The telemetry logger: debug events with their parameters go to the log.
/// </summary>
public class AlraRa : SingletonComponent<AlraRa>
{
	#region Public Methods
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
