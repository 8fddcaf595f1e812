/*
 * Moves a side panel between closed, opened and hidden positions. TogglePanel animates the local x
 * and y with InterpolationAnimation and sets a transitional state that rejects further toggles
 * until the completion callback sets the final state. That callback then notifies observers with
 * the new state and re-enables the buttons. The open button and the touch blocker toggle the panel
 * through OnNotify, and subclasses hook OnPreOpen, OnPostClose and OnPreHide.
 */
using UnityEngine;
using System;

public class SpecialOrderUISidePanel : SubjectObserver
{
	#region PROPERTIES
	public UIButton m_OpenButton;
	public UIButton m_TouchBlocker;
	/// <summary>
	/// Only x and y of these targets are used; the panel keeps its current local z.
	/// </summary>
	public Vector2 m_ClosedPosition = Vector2.zero;
	public Vector2 m_OpenedPosition = Vector2.zero;
	public Vector3 m_HiddenPosition = Vector3.zero;
	public float m_TransitionDuration = 0.4f;//in seconds
	public eState m_State = eState.CLOSED;
	
	public enum eState
	{
		OPENING = 0,
		OPENED,
		CLOSING,
		CLOSED,
		HIDDING,
		HIDDEN
	}
	#endregion
	
	#region VARIABLES
	protected InterpolationAnimation m_Animation;
	#endregion
	
	#region MONOBEHAVIOUR
	public virtual void Awake()
	{
		// The blocker stays inactive until a transition starts.
		if (m_TouchBlocker != null)
			m_TouchBlocker.gameObject.SetActive(false);
	}
	#endregion
	
	#region PUBLIC_METHODS
	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);
		
		if((m_OpenButton != null && m_OpenButton.IsFired(subject, args)) || (m_TouchBlocker != null && m_TouchBlocker.IsFired(subject, args)))
		{
			// CLOSED toggles to open; any other settled state, including HIDDEN, toggles to
			// closed.
			TogglePanel((m_State == eState.CLOSED) ? eState.OPENED : eState.CLOSED );
		}
		
	}
	
	///
	/// Opens the panel only if it is not opened
	///
	public virtual void Open()
	{
		if (m_State != eState.OPENED)
		{
			// Overwriting the state also clears any OPENING or CLOSING guard, so Open
			// mid-transition destroys the running animation and starts a new one.
			m_State = eState.CLOSED;
			TogglePanel(eState.OPENED);
		}
	}
	
	/// Closes the panel only if it is not closed
	///
	public virtual void Close()
	{
		if (m_State != eState.CLOSED)
		{
			m_State = eState.OPENED;
			TogglePanel(eState.CLOSED);
		}
	}
	
	///
	/// Hide the panel only if it is not hidden
	///
	public void Hide()
	{
		if (m_State != eState.HIDDEN)
		{
			// Like Open, this overrides any transitional state, so hiding interrupts a running
			// open or close.
			m_State = eState.CLOSED;
			TogglePanel(eState.HIDDEN);
		}
	}
	
	public void Toggle()
	{
		TogglePanel((m_State == eState.CLOSED) ? eState.OPENED : eState.CLOSED );
	}
	
	public void EnableButtons(bool enabled)
	{
		// The touch blocker's collider always gets the opposite setting, so it catches touches
		// only while the other buttons are disabled.
		foreach(Subject subject in m_SubjectsList)
		{
			if (subject.GetComponent<Collider>() != null)
			{
				if (subject == m_TouchBlocker)
					subject.GetComponent<Collider>().enabled = !enabled;
				else
					subject.GetComponent<Collider>().enabled = enabled;
			}
		}
	}
	#endregion
	#region PRIVATE_METHODS
	protected virtual void OnPreOpen() {}
	protected virtual void OnPostClose() {}
	
	protected virtual void OnPreHide() {}
	
	protected void TogglePanel(eState toState)
	{
		// Rejects toggles while an animation runs; callers that must interrupt set m_State first,
		// as Open, Close and Hide do.
		if (m_State == eState.CLOSING || m_State == eState.OPENING || m_State == eState.HIDDING)
			return;
		
		if (m_Animation != null) //Stop the other current Animation.
		{
			// Removes the previous animation object at once so two interpolations never drive the
			// panel together.
			DestroyImmediate(m_Animation.gameObject);
			m_Animation = null;
		}
		
			Vector3 newLocalPosition = transform.localPosition;
		
		// Any other target, such as OPENING, starts no animation and changes nothing.
		switch (toState)
		{
			case eState.OPENED:
				m_State = eState.OPENING;
				OnPreOpen();
				
				newLocalPosition.x = m_OpenedPosition.x;
				newLocalPosition.y = m_OpenedPosition.y;
				
				m_Animation = InterpolationAnimation.InterpolateObject(gameObject, newLocalPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, 
					InterpolationAnimation.EaseInOutType.Quad, OpenAnimationEnded, true);
				break;
			case eState.CLOSED:
				m_State = eState.CLOSING;
				
				newLocalPosition.x = m_ClosedPosition.x;
				newLocalPosition.y = m_ClosedPosition.y;
				
				m_Animation = InterpolationAnimation.InterpolateObject(gameObject, newLocalPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, 
					InterpolationAnimation.EaseInOutType.Quad, CloseAnimationEnded, true);
				break;
			
			case eState.HIDDEN:
				m_State = eState.HIDDING;
				OnPreHide();
				newLocalPosition.x = m_HiddenPosition.x;
				newLocalPosition.y = m_HiddenPosition.y;
				
				m_Animation = InterpolationAnimation.InterpolateObject(gameObject, newLocalPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, 
					InterpolationAnimation.EaseInOutType.Quad, HideAnimationEnded, true);
				break;
		}
		
		// During the move the blocker is active and only its collider is enabled.
		if (m_Animation != null)
		{
			if (m_TouchBlocker != null)
				m_TouchBlocker.gameObject.SetActive(true);
			EnableButtons(false);
			m_Animation._IsLocal = true;
			m_Animation.StartAnimation();
		}
	}
	
	private void OpenAnimationEnded(GameObject animatedObj)
	{
		// The blocker stays active, but EnableButtons(true) turns its collider off.
		m_State = eState.OPENED;
		NotifyObservers(m_State);
		EnableButtons(true);
	}
	
	private void CloseAnimationEnded(GameObject animatedObj)
	{
		if (m_TouchBlocker != null)
			m_TouchBlocker.gameObject.SetActive(false);
		EnableButtons(true);
		m_State = eState.CLOSED;
		NotifyObservers(m_State);
		OnPostClose();
	}
	
	private void HideAnimationEnded(GameObject animatedObj)
	{
		// Buttons stay disabled after hiding, so only code calls such as Open or Close move the
		// panel again.
		if (m_TouchBlocker != null)
			m_TouchBlocker.gameObject.SetActive(false);
		
		m_State = eState.HIDDEN;
		NotifyObservers(m_State);
	}
	#endregion
}
