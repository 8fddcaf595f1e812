using System.IO;
using UnityEngine;

namespace TelraTia.Telemetry.TimedEvents
{
	/// <summary>
	/// Writes the timed events' activity to a file under the saved data folder while logging is on.
	/// </summary>
	public class TimedEventsLogger
	{
		#region Constructors
		public TimedEventsLogger(string name)
		{
			LogFilePath = Path.Combine(Application.persistentDataPath, name + ".log");
		}
		#endregion

		#region Properties
		public string LogFilePath { get; private set; }

		public bool IsEnabled { get; set; }
		#endregion

		#region Public Methods
		public void Log(string line)
		{
			if (IsEnabled)
			{
				File.AppendAllText(LogFilePath, Time.time.ToString("0.00") + " " + line + "\n");
			}
		}
		#endregion
	}
}
