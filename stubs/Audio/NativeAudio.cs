// Stand-in for the native audio plug-in (the device's low-latency audio output): it only records that it was
// initialised; no sound is played.
using UnityEngine;

/// <summary>
/// The device's low-latency audio output.
/// </summary>
public static class NativeAudio
{
	#region Fields
	private static bool m_IsInitialized;
	#endregion

	#region Public Methods
	/// <summary>
	/// Opens the audio output once.
	/// </summary>
	public static void Init()
	{
		if (!m_IsInitialized)
		{
			m_IsInitialized = true;
			Debug.Log("NativeAudio: initialised");
		}
	}
	#endregion
}
