// Stand-in for one ad network's wrapper (see AdWrapper).
namespace TelraTia.Advertisement.Handlers
{
	/// <summary>
	/// The ad network's wrapper.
	/// </summary>
	public class VungleWrapper : TelraTia.Advertisement.AdWrapper<VungleWrapper>
	{
	}
}
