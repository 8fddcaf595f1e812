using UnityEngine;

/// <summary>
/// Plays the voice-overs of the recipe steps in the VO window, the character's window that the scene gives it.
/// </summary>
public class BakingVOController : SingletonComponent<BakingVOController>
{
	#region Fields
	public GameObject m_VOWindow;
	#endregion

	#region Public Methods
	/// <summary>
	/// Stops the voice-over and drops the VO window.
	/// </summary>
	public void UnloadVOWindow()
	{
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopVOSFX();
		}
		if (m_VOWindow != null)
		{
			Destroy(m_VOWindow);
			m_VOWindow = null;
		}
	}
	#endregion
}
