// Stand-in for the ad plug-in's warning view, the notice shown before an ad; no ad is ever ready here.

/// <summary>
/// The view that warns the player that an ad follows.
/// </summary>
public class AdvertisementWarningView : View
{
}
