// Stand-in for the Chartboost plug-in's configuration: its ad locations and how often each shows.
namespace ChartboostSDK
{
	/// <summary>
	/// The Chartboost network's configuration.
	/// </summary>
	public class CBConfig : Advertisement.AdConfig
	{
		/// <summary>
		/// One ad location's settings.
		/// </summary>
		public class LocationEntry
		{
			public string Name;
			public int UnpaidFrequency;
			public int PaidFrequency;
			public bool UseAgeGate;
			public bool IsWhiteListed;
			public bool ShowBeforeFreeLoop;
			public bool ShowOnFirstAttempt;
		}
	}
}
