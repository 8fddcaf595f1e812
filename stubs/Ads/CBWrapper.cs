// Stand-in for the Chartboost wrapper: no ad network is linked in, so no interstitial is ever shown.
using System;
using UnityEngine;

/// <summary>
/// The Chartboost front.
/// </summary>
public static class CBWrapper
{
	public const string PLATFORM_NAME = "Chartboost";

	/// <summary>
	/// Tells whether the player has played the free game loop once.
	/// </summary>
	public static Func<bool> IsFreeLoopCompleted;

	public static void Initialize(bool showInterstitialOnLaunch)
	{
		Debug.Log("CBWrapper (stand-in): no ad network, no interstitial will be shown");
	}
}
