using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.Telemetry.TimedEvents
{
	/// <summary>
	/// Times events from their start to their end, counting only the time that the game runs unpaused. The running
	/// timers are saved under the service's key every AutoSaveInterval seconds and when the game pauses, and
	/// come back on the next start; a saved record that cannot be read raises OnLoadValidationFailed.
	/// </summary>
	public class TimedEventsManager : MonoBehaviour
	{
		#region Fields
		private Dictionary<string, TelemetryTimer> m_Timers = new Dictionary<string, TelemetryTimer>();
		private string m_SaveKey;
		private float m_TimeSinceSave;

		public event Action<TelemetryTimer> OnEventEnded;

		public event Action OnLoadValidationFailed;
		#endregion

		#region Properties
		/// <summary>
		/// While paused the timers do not count.
		/// </summary>
		public bool IsPaused { get; set; }

		public float AutoFlushInterval { get; set; }

		public float AutoSaveInterval { get; set; } = 30f;

		public float FlushThreshold { get; set; }

		public bool IsDebugEnabled { get; set; }

		public bool IsLoggingEnabled
		{
			get { return Logger != null && Logger.IsEnabled; }
			set
			{
				if (Logger != null)
				{
					Logger.IsEnabled = value;
				}
			}
		}

		public TimedEventsLogger Logger { get; private set; }
		#endregion

		#region MonoBehaviour Messages
		private void Update()
		{
			if (m_SaveKey == null || IsPaused)
			{
				return;
			}
			foreach (TelemetryTimer timer in m_Timers.Values)
			{
				timer.AccumulatedTime += Time.deltaTime;
			}
			m_TimeSinceSave += Time.deltaTime;
			if (m_TimeSinceSave >= AutoSaveInterval)
			{
				Save();
			}
		}

		private void OnApplicationPause(bool isPaused)
		{
			if (isPaused && m_SaveKey != null)
			{
				Save();
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Starts timing and brings back the timers saved under the key.
		/// </summary>
		public void Initialize(string saveManagerKey)
		{
			m_SaveKey = saveManagerKey;
			Logger = new TimedEventsLogger(saveManagerKey);
			string saved = SaveManager.Instance.Load(m_SaveKey, (string)null);
			if (saved == null)
			{
				return;
			}
			// A record that is not a list of timers reads as one unreadable timer.
			ArrayList records = LandanoJson.jsonDecode(saved) as ArrayList;
			foreach (object record in records ?? new ArrayList { null })
			{
				TelemetryTimer timer = TelemetryTimer.FromHashtable(record as Hashtable);
				if (timer == null)
				{
					m_Timers.Clear();
					if (OnLoadValidationFailed != null)
					{
						OnLoadValidationFailed();
					}
					return;
				}
				m_Timers[GetKey(timer.EventName, timer.ParametersString)] = timer;
			}
		}

		/// <summary>
		/// Starts timing the event with these parameters, unless it already runs.
		/// </summary>
		public void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
		{
			string key = GetKey(eventName, TelemetryTimer.ToParametersString(parameters));
			if (!m_Timers.ContainsKey(key))
			{
				m_Timers[key] = new TelemetryTimer(eventName, parameters);
				Logger.Log("start " + key);
			}
		}

		/// <summary>
		/// Stops timing the event started with the same parameters and reports its time.
		/// </summary>
		public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
		{
			string key = GetKey(eventName, TelemetryTimer.ToParametersString(parameters));
			TelemetryTimer timer;
			if (m_Timers.TryGetValue(key, out timer))
			{
				m_Timers.Remove(key);
				Logger.Log("end " + key + " " + timer.AccumulatedTime);
				if (OnEventEnded != null)
				{
					OnEventEnded(timer);
				}
			}
			else if (IsDebugEnabled)
			{
				Debug.LogWarning("TimedEventsManager: " + key + " was not started");
			}
		}
		#endregion

		#region Private Methods
		private static string GetKey(string eventName, string parametersString)
		{
			return eventName + " (" + parametersString + ")";
		}

		private void Save()
		{
			m_TimeSinceSave = 0f;
			ArrayList records = new ArrayList();
			foreach (TelemetryTimer timer in m_Timers.Values)
			{
				records.Add(timer.ToHashtable());
			}
			SaveManager.Instance.Save(m_SaveKey, LandanoJson.jsonEncode(records, false, false));
		}
		#endregion
	}
}
