/// <summary>
/// Shows the pause button's panel during the recipe steps; the scene gives it the panel.
/// </summary>
public class BakingPausePanelController : SingletonComponent<BakingPausePanelController>
{
	#region Fields
	public UIPanel m_PausePanel;
	#endregion

	#region Public Methods
	/// <summary>
	/// Whether the panel is hidden; true when the scene gave none.
	/// </summary>
	public bool IsHidden()
	{
		return m_PausePanel == null || m_PausePanel.IsHidden;
	}

	public void Show()
	{
		if (m_PausePanel != null)
		{
			m_PausePanel.Show();
		}
	}

	public void Hide()
	{
		if (m_PausePanel != null)
		{
			m_PausePanel.Hide();
		}
	}

	/// <summary>
	/// Hides the panel at once, with no animation.
	/// </summary>
	public void HideImmediately()
	{
		if (m_PausePanel != null)
		{
			m_PausePanel.HideImmediate();
		}
	}

	/// <summary>
	/// Drops the panel at the end of the recipe.
	/// </summary>
	public void UnloadPausePanel()
	{
		if (m_PausePanel != null)
		{
			Destroy(m_PausePanel.gameObject);
			m_PausePanel = null;
		}
	}
	#endregion
}
