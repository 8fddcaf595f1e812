using UnityEngine;

/// <summary>
/// The touchable component of a button: a touch that begins on the button presses it, ends on it to release and
/// fire it, and cancels it by ending elsewhere, by being cancelled, or by moving farther than the cancel threshold
/// (in pixels; 0 for none) from where it began.
/// </summary>
public class ButtonComponent : TouchableComponent
{
	#region Enums
	public enum ButtonState
	{
		ButtonIdle,
		ButtonDown,
		ButtonUp,
		ButtonFire,
		ButtonCancel
	}
	#endregion

	#region Fields
	public ButtonState m_ButtonState = ButtonState.ButtonIdle;
	public float m_CancelThreshold;

	private IButton m_Button;
	private bool m_IsPressed;
	private Vector2 m_DownPosition;
	#endregion

	#region Constructor
	public ButtonComponent(IButton button) : base(null, true)
	{
		m_Button = button;
		m_Owner = button as Component;
	}
	#endregion

	#region Touch Methods
	internal override bool BeginTouch(TouchEvent evt)
	{
		Behaviour behaviour = m_Owner as Behaviour;
		if ((behaviour != null && !behaviour.isActiveAndEnabled) || !HitTest(evt.position))
		{
			return false;
		}
		m_DownPosition = evt.position;
		m_IsPressed = m_Button.OnButtonDown();
		return m_IsPressed;
	}

	internal override void MoveTouch(TouchEvent evt)
	{
		if (m_IsPressed && m_CancelThreshold > 0f && Vector2.Distance(evt.position, m_DownPosition) > m_CancelThreshold)
		{
			m_TouchHandler.m_claimedTouches.Remove(evt.fingerId);
			m_IsPressed = false;
			m_Button.OnButtonCancel();
		}
	}

	internal override void EndTouch(TouchEvent evt, bool cancelled)
	{
		if (!m_IsPressed)
		{
			return;
		}
		m_IsPressed = false;
		if (!cancelled && HitTest(evt.position))
		{
			m_Button.OnButtonUp();
			m_Button.OnButtonFire();
		}
		else
		{
			m_Button.OnButtonCancel();
		}
	}
	#endregion
}
