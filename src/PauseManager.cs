/// <summary>
/// Whether the game is paused: the pause panel pauses it while it is open, and play resumes it.
/// </summary>
public class PauseManager
{
	#region Fields
	private static PauseManager m_Instance;
	#endregion

	#region Properties
	public static PauseManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PauseManager();
			}
			return m_Instance;
		}
	}

	public bool IsPaused { get; private set; }
	#endregion

	#region Public Methods
	public void Pause()
	{
		IsPaused = true;
	}

	public void Resume()
	{
		IsPaused = false;
	}
	#endregion
}
