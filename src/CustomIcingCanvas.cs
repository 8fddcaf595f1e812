using UnityEngine;

/// <summary>
/// The icing canvas of the decorating steps: while a finger ices it, the interface buttons are turned off.
/// </summary>
public class CustomIcingCanvas : IcingCanvas
{
	/// <summary>
	/// Whether the interface buttons are turned off while the player ices.
	/// </summary>
	public static bool DisableUI;

	#region ITouchable
	public override bool OnTouchBegan(TouchEvent evt)
	{
		bool began = base.OnTouchBegan(evt);
		if (began)
		{
			DisableUI = true;
		}
		return began;
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		base.OnTouchEnded(evt);
		DisableUI = false;
	}
	#endregion
}
