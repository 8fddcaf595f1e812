using UnityEngine;

/// <summary>
/// The pause panel: a side panel with resume, previous step and home buttons. The game is paused while it is
/// opened. A press on any of its buttons asks to leave it (QUIT_BUTTON_PRESSED) and remembers whether it was the
/// previous step or the home button; its view then closes it.
/// </summary>
public class PausePanel : SidePanel
{
	#region Enums
	public enum ePanelEvent
	{
		QUIT_BUTTON_PRESSED
	}
	#endregion

	#region Fields
	public UIButton m_ResumeButton;
	public UIButton m_PreviousButton;
	public UIButton m_HomeButton;
	/// <summary>
	/// The part of the panel that shows the special orders.
	/// </summary>
	public Transform m_SpecialOrderParent;
	#endregion

	#region Properties
	public bool IsPreviousButtonPressed { get; private set; }

	public bool IsHomeButtonPressed { get; private set; }
	#endregion

	#region Public Methods
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		UIButton button = subject as UIButton;
		if (button != null && (button == m_ResumeButton || button == m_PreviousButton || button == m_HomeButton) && button.IsFired(subject, args))
		{
			IsPreviousButtonPressed = button == m_PreviousButton;
			IsHomeButtonPressed = button == m_HomeButton;
			NotifyObservers(ePanelEvent.QUIT_BUTTON_PRESSED);
		}
	}

	public override void NotifyObservers(object args = null)
	{
		if (args is eState && (eState)args == eState.OPENED)
		{
			PauseManager.Instance.Pause();
		}
		base.NotifyObservers(args);
	}

	/// <summary>
	/// Resumes the game and closes the panel.
	/// </summary>
	public override void Close()
	{
		PauseManager.Instance.Resume();
		base.Close();
	}
	#endregion

	#region Protected Methods
	protected override void OnPreOpen()
	{
		base.OnPreOpen();
		IsPreviousButtonPressed = false;
		IsHomeButtonPressed = false;
	}
	#endregion
}
