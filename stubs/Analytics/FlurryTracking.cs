// Stand-in for the Flurry analytics plug-in: nothing is sent; each call leaves a log line.
using UnityEngine;

/// <summary>
/// The analytics session front.
/// </summary>
public class FlurryTracking
{
	private static FlurryTracking m_Instance;

	public static FlurryTracking Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FlurryTracking();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Starts a session with the given API key.
	/// </summary>
	public void Initialize(string apiKey)
	{
		Debug.Log("FlurryTracking (stand-in): session started, nothing is sent");
	}
}
