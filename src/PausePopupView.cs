/*
 * Hands opening and closing to its pause panel. It completes its own open or close only when the
 * panel reports that it has opened or closed, and a quit press closes the popup through the flow
 * manager.
 */
using TelraTia.DesignPattern;
using UnityEngine.SceneManagement;

public class PausePopupView : View
{
	public PausePanel m_PausePanel;

	protected override void StartOpeningSequence()
	{
		if (m_PausePanel != null)
		{
			m_PausePanel.Open();
		}
	}

	protected override void StartClosingSequence()
	{
		if (m_PausePanel != null)
		{
			m_PausePanel.Close();
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (!(subject is PausePanel))
		{
			return;
		}
		if (m_PausePanel == subject && args is PausePanel.ePanelEvent && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.QUIT_BUTTON_PRESSED)
		{
			FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
		}
		else if (m_PausePanel == subject && (SidePanel.eState)args == SidePanel.eState.CLOSED)
		{
			if (m_PausePanel.IsPreviousButtonPressed)
			{
				m_Parameters.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
			}
			else if (m_PausePanel.IsHomeButtonPressed)
			{
				m_Parameters.Add("STEP_NAVIGATION_KEY", "QUIT_STEP");
			}
			base.StartClosingSequence();
		}
		else if (m_PausePanel == subject && (SidePanel.eState)args == SidePanel.eState.OPENED)
		{
			base.StartOpeningSequence();
		}
	}
}
