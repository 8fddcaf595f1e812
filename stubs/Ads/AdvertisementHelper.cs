// Stand-in for the advertisement helper of the ad plug-in: no ad network is linked in, so no ad is ever ready.
using System;
using UnityEngine;

/// <summary>
/// The game's front over the ad networks.
/// </summary>
public static class AdvertisementHelper
{
	/// <summary>
	/// Tells whether the player has played the free game loop once.
	/// </summary>
	public static Func<bool> IsFreeLoopCompleted;

	/// <summary>
	/// Tells whether ads may be shown to this player.
	/// </summary>
	public static Func<bool> CanShowAdvertisements;

	public static void Initialize()
	{
		Debug.Log("AdvertisementHelper (stand-in): no ad network, no ad will be ready");
	}

	/// <summary>
	/// Whether a failed age gate takes ads away: the plug-in's setting, on.
	/// </summary>
	public static bool ShouldRemoveAdvertisementOnAgeGateFail()
	{
		return true;
	}

	/// <summary>
	/// Whether a notice comes before each ad: the plug-in's setting, on.
	/// </summary>
	public static bool ShouldShowAdvertisementWarning()
	{
		return true;
	}

	/// <summary>
	/// Whether the plug-in shows its own store banner (in place of the game's remove-ads banner): its setting, off.
	/// </summary>
	public static bool ShouldShowStoreBanner()
	{
		return false;
	}

	/// <summary>
	/// Shows an interstitial ad of the location when one is ready: none ever is here.
	/// </summary>
	public static void ShowInterstitial(string location, int loopCount, string tag)
	{
		Debug.Log("AdvertisementHelper (stand-in): no interstitial ready for " + location);
	}
}
