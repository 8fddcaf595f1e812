namespace TelraTia.Settings.Configurations
{
	/// <summary>
	/// What the settings screen works with.
	/// </summary>
	public static class SettingsConfiguration
	{
		/// <summary>
		/// What the settings screen's reset runs.
		/// </summary>
		public static ResetHandler ResetHandler;
	}
}
