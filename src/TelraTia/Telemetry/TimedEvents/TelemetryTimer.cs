using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TelraTia.Telemetry.TimedEvents
{
	/// <summary>
	/// The time spent in one event, named with its parameters.
	/// </summary>
	public class TelemetryTimer
	{
		#region Fields
		private const string EVENT_NAME_KEY = "EventName";
		private const string EVENT_ID_KEY = "EventId";
		private const string PARAMETERS_KEY = "Parameters";
		private const string TIME_KEY = "AccumulatedTime";

		private Dictionary<string, string> m_Parameters;
		#endregion

		#region Constructors
		public TelemetryTimer(string eventName, Dictionary<string, string> parameters)
		{
			EventName = eventName;
			EventId = Guid.NewGuid().ToString("N");
			m_Parameters = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
		}
		#endregion

		#region Properties
		public string EventName { get; private set; }

		/// <summary>
		/// Tells this run of the event from others of the same name.
		/// </summary>
		public string EventId { get; private set; }

		/// <summary>
		/// Seconds counted while the event ran.
		/// </summary>
		public float AccumulatedTime { get; set; }

		/// <summary>
		/// The parameters as "key=value" pairs in key order, comma separated.
		/// </summary>
		public string ParametersString
		{
			get { return ToParametersString(m_Parameters); }
		}
		#endregion

		#region Public Methods
		public static string ToParametersString(Dictionary<string, string> parameters)
		{
			return parameters == null ? string.Empty : string.Join(",", parameters.OrderBy(pair => pair.Key, StringComparer.Ordinal).Select(pair => pair.Key + "=" + pair.Value));
		}

		public Hashtable ToHashtable()
		{
			return new Hashtable { { EVENT_NAME_KEY, EventName }, { EVENT_ID_KEY, EventId }, { PARAMETERS_KEY, new Hashtable(m_Parameters) }, { TIME_KEY, (double)AccumulatedTime } };
		}

		/// <summary>
		/// The timer that the table describes; null when the table is not a whole timer.
		/// </summary>
		public static TelemetryTimer FromHashtable(Hashtable table)
		{
			Hashtable parameters = table != null ? table[PARAMETERS_KEY] as Hashtable : null;
			if (parameters == null || !(table[EVENT_NAME_KEY] is string) || !(table[EVENT_ID_KEY] is string) || !(table[TIME_KEY] is double))
			{
				return null;
			}
			TelemetryTimer timer = new TelemetryTimer((string)table[EVENT_NAME_KEY], parameters.Cast<DictionaryEntry>().ToDictionary(entry => entry.Key.ToString(), entry => Convert.ToString(entry.Value)));
			timer.EventId = (string)table[EVENT_ID_KEY];
			timer.AccumulatedTime = (float)(double)table[TIME_KEY];
			return timer;
		}
		#endregion
	}
}
