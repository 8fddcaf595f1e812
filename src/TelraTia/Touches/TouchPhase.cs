namespace TelraTia.Touches
{
	/// <summary>
	/// The phase of a touch that the touch manager is fed with.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended,
		Canceled
	}
}
