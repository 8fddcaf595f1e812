/*
 * Shows a checkmark that starts invisible and, once Hide is called, fades out over a fixed time
 * that stops while the game is paused; it drops any disappear callback passed to Show.
 */
using UnityEngine;

public class CheckmarkExtended : Checkmark 
{
	private float FADE_TIME_OVERRIDE = 0.6f;

	private Vector3 m_PreviousScale = Vector3.zero;
	public void Awake()
	{
		SetAlpha(0f);
	}
	protected override void Update ()
	{
		if (m_Sprite != null && m_PreviousScale != transform.localScale)
		{
			m_PreviousScale = transform.localScale;
			m_Sprite.transform.localScale = new Vector3(CheckmarkExtended.FADE_TIME / m_PreviousScale.x, CheckmarkExtended.FADE_TIME / m_PreviousScale.y, 1);
		}
	
		if( m_IsShowing && m_IsFading && !PauseManager.Instance.IsPaused)
		{
			m_Timer -= Time.deltaTime;
			// Alpha is the remaining time over 0.6 s, clamped; for example, 0.3 s left gives alpha
			// 0.5.
			SetAlpha( Mathf.Clamp01( m_Timer / FADE_TIME_OVERRIDE));
			if( m_Timer <= 0)
			{
				m_IsShowing = false;
				m_IsFading = false;
				m_Timer = 0;
			}
		}
	}
	
	public override void Show( OnCheckMarkDisappeared onCheckMarkDisappeared = null)
	{
		base.Show(onCheckMarkDisappeared);
		m_OnCheckMarkDisappeared = null;
	}
	
	/// <summary>
	/// Only begins a fade for a checkmark that is showing and not already fading, so repeated calls
	/// do not restart the timer.
	/// </summary>
	public void Hide()
	{
		if( m_IsShowing && !m_IsFading)	
		{
			m_IsFading = true;
			m_Timer = FADE_TIME_OVERRIDE;
		}
	}
}
