using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ChartboostSDK;
using TelraTia.JsonUtilities;

/// <summary>
/// Provides cache on metrics regarding each placement. Such as the last time an
/// interstitial has been cached or displayed.
/// </summary>
public class ChartboostMetrics
{
	public bool FirstLaunch; //Redundant, could just use Chartboost.CBPreferences without a timestamp check.

	private Dictionary<string, LocationMetric> m_Metrics;

	public int SecondsBetweenInterstitials = 120;

	/// <summary>
	/// Initializes a new instance of the <see cref="ChartboostMetrics"/> class.
	/// </summary>
	public ChartboostMetrics()
	{
		m_Metrics = new Dictionary<string, LocationMetric>();
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ChartboostMetrics"/> class.
	/// </summary>
	/// <param name="locations">Locations.</param>
	public ChartboostMetrics(IEnumerable<CBConfig.LocationEntry> locations)
	{
		// Initialize metrics
		m_Metrics = new Dictionary<string, LocationMetric>();
		foreach (CBConfig.LocationEntry entry in locations)
		{
			LocationMetric metric = new LocationMetric();
			metric.Name = entry.Name;
			metric.UnpaidFrequency = entry.UnpaidFrequency;
			metric.PaidFrequency = entry.PaidFrequency;
			metric.UseAgeGate = entry.UseAgeGate;
			metric.IsWhiteListed = entry.IsWhiteListed;
			metric.ShowBeforeFreeLoop = entry.ShowBeforeFreeLoop;
			metric.ShowOnFirstAttempt = entry.ShowOnFirstAttempt;
			
			m_Metrics[entry.Name] = metric;
		}
	}

	/// <summary>
	/// Gets a loop through each location metric.
	/// </summary>
	/// <value>All.</value>
	public IEnumerable<LocationMetric> All {
		get {
			return m_Metrics.Values;
		}
	}
	
	/// <summary>
	/// Gets the or create entry for a location.
	/// </summary>
	/// <returns>The or create location.</returns>
	/// <param name="location">Location.</param>
	public LocationMetric GetOrCreateLocation(string location)
	{
		if (m_Metrics.ContainsKey(location))
			return m_Metrics[location];
		
		LocationMetric metric = new LocationMetric();
		metric.Name = location;
		m_Metrics[location] = metric;
		return metric;
	}
	
	/// <summary>
	/// Tell the manager that an interstitial at this location has been displayed (not just cached)
	/// </summary>
	/// <param name="location">Location.</param>
	public void HandleDidDisplayInterstitial(string location)
	{
		LocationMetric metric = GetOrCreateLocation(location);
		metric.TimeLastDisplayed = GetUnixTimestamp();
	}
	
	/// <summary>
	/// Tell the manager that an attempt has been made to show an interstitial.
	/// </summary>
	/// <param name="location">Location.</param>
	public void HandleDidShowInterstitial(string location, int frequency)
	{
		LocationMetric metric = GetOrCreateLocation(location);
		metric.AttemptCount = frequency;
	}
	
	/// <summary>
	/// Load metrics from storage.
	/// </summary>
	public void Load()
	{
		string metricString = PlayerPrefs.GetString("CHARTBOOST_LOCATION_METRICS", null);
		if (!string.IsNullOrEmpty(metricString))
		{
			Hashtable hashtable = LandanoJson.jsonDecode(metricString) as Hashtable;
			if (hashtable != null)
			{
				FromHashtable(hashtable, m_Metrics);
			}
		}

		FirstLaunch = PlayerPrefs.GetInt("CHARTBOOST_FIRST_LAUNCH", 1) != 0;
		PlayerPrefs.SetInt("CHARTBOOST_FIRST_LAUNCH", 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Save to API storage.
	/// </summary>
	public void Save()
	{
		Hashtable hashtable = ToHashtable();
		string metricString = LandanoJson.jsonEncode(hashtable, false, false);
		PlayerPrefs.SetString("CHARTBOOST_LOCATION_METRICS", metricString);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Refresh metrics in case more locations have been added.
	/// </summary>
	public void Refresh()
	{
		// Fetch from Swrve (might need to store them here too)
		UpdateFromSwrve();
	}
	
	/// <summary>
	/// Update attributes from Swrve user resources.
	/// </summary>
	private void UpdateFromSwrve()
	{
		if(SwrveComponent.Instance.SDK.Initialised == false) return;
		Dictionary<string, Swrve.ResourceManager.SwrveResource> swrveResource = SwrveComponent.Instance.SDK.ResourceManager.UserResources;
		
		if(swrveResource != null)
		{
			foreach (var metric in All)
			{
				string chartboost = "Chartboost";
				const string period = ".";
				Swrve.ResourceManager.SwrveResource resource = SwrveComponent.Instance.SDK.ResourceManager.GetResource(chartboost);
				if(resource != null)
				{
					string attributeSignature = CBWrapper.PLATFORM_NAME + period + "Locations" + period + metric.Name + period;
					int paidFrequency = resource.GetAttribute<int>(attributeSignature + "PaidFrequency", metric.PaidFrequency);
					metric.PaidFrequency = paidFrequency;
					int unpaidFrequency = resource.GetAttribute<int>(attributeSignature + "UnpaidFrequency", metric.UnpaidFrequency);
					metric.UnpaidFrequency = unpaidFrequency;
					bool useAgeGate = resource.GetAttribute<bool>(attributeSignature + "UseAgeGate", metric.UseAgeGate);
					metric.UseAgeGate = useAgeGate;
				}
			}
		}
		else {
			Debug.LogWarning("Swrve has not downloaded Campaigns and UserResources.");
		}
	}
	
	private void FromHashtable(Hashtable table, Dictionary<string, LocationMetric> metrics)
	{
		foreach (DictionaryEntry entry in table)
		{
			string key = entry.Key as string;
			Hashtable metricTable = entry.Value as Hashtable;
			if (metricTable != null)
			{
				m_Metrics[key] = LocationMetric.FromHashtable(metricTable, metrics);
			}
		}
	}
	
	private Hashtable ToHashtable()
	{
		Hashtable hashtable = new Hashtable();
		foreach (var kvp in m_Metrics)
		{
			hashtable[kvp.Key] = kvp.Value.ToHashtable();
		}
		return hashtable;
	}

	/// <summary>
	/// A better method of obtaining the unix timestamp than the DateTime.Ticks one.
	/// Takes into account regional time including time zone and daylight savings.
	/// Uses UTC as a starting point, so daylight savings makes no impact.
	/// </summary>
	/// <returns>The unix timestamp.</returns>
	public static double GetUnixTimestamp()
	{
		DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		TimeSpan diff = DateTime.UtcNow - origin;
		return diff.TotalSeconds;
	}

	/// <summary>
	/// Converts a unix timestamp back to a DateTime object.
	/// </summary>
	public static DateTime FromUnixTimeStamp(double timestamp)
	{
		DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return origin.AddSeconds(timestamp);
	}
	
	
	/// <summary>
	/// Represents the metrics for a specified location.
	/// </summary>
	public class LocationMetric
	{
		/// <summary>
		/// The location name.
		/// </summary>
		public string Name;
		
		/// <summary>
		/// Gets the seconds since displayed.
		/// </summary>
		/// <returns>The seconds since displayed.</returns>
		public double GetSecondsSinceDisplayed()
		{
			DateTime date = ChartboostMetrics.FromUnixTimeStamp(TimeLastDisplayed);
			TimeSpan span = DateTime.UtcNow - date;
			return span.TotalSeconds;
		}
		
		/// <summary>
		/// Gets or sets the time last displayed.
		/// Stored as UTC time.
		/// </summary>
		/// <value>The date time last displayed.</value>
		public double TimeLastDisplayed;
		
		/// <summary>
		/// Gets or sets the times an attempt of showing this location has been made.
		/// </summary>
		/// <value>The times this has been shown.</value>
		public int AttemptCount;

		public bool PaidFrequencyCheck {
			get { return PaidFrequency > 0 && (AttemptCount - 1) % PaidFrequency == 0; }
		}
		public bool UnpaidFrequencyCheck {
			get { return UnpaidFrequency > 0 && (AttemptCount - 1) % UnpaidFrequency == 0; }
		}

		public int PaidFrequency;
		public int UnpaidFrequency;
		public bool UseAgeGate = true; // Current defaults to true (on).
		public bool IsWhiteListed;
		public bool ShowOnFirstAttempt;
		public bool ShowBeforeFreeLoop;
		
		public static LocationMetric FromHashtable(Hashtable table, Dictionary<string, LocationMetric> metrics)
		{
			LocationMetric metric = new LocationMetric();
			if (table.ContainsKey("Name"))
			{
				metric.Name = (string)table["Name"];
				if (metrics.ContainsKey(metric.Name))
				{
					metric = metrics[metric.Name];
				}
			}
			if (table.ContainsKey("TimeLastDisplayed"))
			{
				object o = table["TimeLastDisplayed"];
				if (o is double)
				{
					metric.TimeLastDisplayed = (int)((double)table["TimeLastDisplayed"]);
				}
			}
			if (table.ContainsKey("AttemptCount"))
			{
				object o = table["AttemptCount"];
				if (o is double)
				{
					metric.AttemptCount = (int)((double)table["AttemptCount"]);
				}
			}
			return metric;
		}
		
		public Hashtable ToHashtable()
		{
			Hashtable hashtable = new Hashtable
			{
				{ "Name", Name },
				{ "TimeLastDisplayed", TimeLastDisplayed },
				{ "AttemptCount", AttemptCount },
			};
			return hashtable;
		}
		
		public override string ToString()
		{
			return "[LocationMetric "
				+ "Name=" + Name
					+ ",TimeLastDisplayed=" + TimeLastDisplayed
					+ ",AttemptCount=" + AttemptCount
					+ ",PaidFrequency=" + PaidFrequency
					+ ",UnpaidFrequency=" + UnpaidFrequency
					+ ",UseAgeGate=" + UseAgeGate
					+ ",IsWhiteListed=" + IsWhiteListed
					+ ",ShowOnFirstAttempt=" + ShowOnFirstAttempt
					+ ",ShowBeforeFreeLoop=" + ShowBeforeFreeLoop
					+ "]";
		}
	}
}

public static class QueryLocationMetrics
{
	public static IEnumerable<ChartboostMetrics.LocationMetric> Exclude(
		this IEnumerable<ChartboostMetrics.LocationMetric> metrics, params string[] names)
	{
		return metrics.Where(metric => !names.Contains(metric.Name));
	}
	
	public static ChartboostMetrics.LocationMetric FindMostRecent(
		this IEnumerable<ChartboostMetrics.LocationMetric> metrics)
	{
		return metrics.OrderByDescending(metric => metric.TimeLastDisplayed)
			.DefaultIfEmpty(null).First();
	}
}
