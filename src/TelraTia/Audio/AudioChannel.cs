namespace TelraTia.Audio
{
	/// <summary>
	/// The channels of the audio manager, each played through its own audio source.
	/// </summary>
	public enum AudioChannel
	{
		SFX,
		UISFX,
		Music,
		VO
	}
}
