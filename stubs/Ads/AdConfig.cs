// Stand-in for the ad plug-in's configuration base: one ad network's settings.
namespace Advertisement
{
	/// <summary>
	/// Base of the ad networks' configurations.
	/// </summary>
	public class AdConfig
	{
	}
}
