/// <summary>
/// A framework sprite that plays its clips by id. The art is a blank placeholder: it keeps the clip that plays.
/// </summary>
public class LandanoAnimatedSprite : LandanoSprite
{
	#region Properties
	/// <summary>
	/// The id of the clip that plays, or -1 when stopped.
	/// </summary>
	public int ClipId { get; private set; } = -1;
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the clip, once or in a loop.
	/// </summary>
	public void Play(int clipId, bool loop)
	{
		ClipId = clipId;
	}

	public void Stop()
	{
		ClipId = -1;
	}
	#endregion
}
