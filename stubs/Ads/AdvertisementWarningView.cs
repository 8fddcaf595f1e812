// Stand-in for the ad plug-in's warning view, the notice shown before an ad; no ad is ever ready here, so once open
// the view goes on by itself, through its NEXT action of the flow.

/// <summary>
/// The view that warns the player that an ad follows.
/// </summary>
public class AdvertisementWarningView : View
{
	private const string NEXT_ACTION = "NEXT";

	/// <summary>
	/// Opens the view, then goes on.
	/// </summary>
	protected override void StartOpeningSequence()
	{
		base.StartOpeningSequence();
		FlowManager.Instance.TriggerAction(NEXT_ACTION);
	}
}
