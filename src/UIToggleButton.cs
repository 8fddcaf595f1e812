/*
 * Touch-driven toggle button that keeps an on/off state and shows it through an animated sprite,
 * or else a plain sprite, plus an optional icon sprite. Setup is lazy: the first SetButtonOn or
 * Start runs Initialize, which creates and registers the ButtonComponent and finds the sprites.
 * The press handlers update visuals, store a state on the ButtonComponent and pass it to
 * NotifyObservers, which then resets it to idle; OnButtonFire flips the state and plays a sound.
 */
using UnityEngine;
using TelraTia.Touches;
using TelraTia.Audio;

public class UIToggleButton : BaseTouchable, IButton
{
	public int m_UIButtonID;
	public AudioClip m_ButtonFireSFX;
	public AudioClip m_ButtonIsDownSFX;

	public int m_ButtonOnAnimationId;
	public int m_ButtonOffAnimationId = 1;
	public string m_ButtonOnSpriteName = string.Empty;
	public string m_ButtonOffSpriteName = string.Empty;

	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
	public bool m_SwallowsTouches = true;
	public bool m_UseMultiTouches = true;
	public bool m_ButtonOn = true;

// ICON 
	public LandanoSprite m_IconSprite;
	public string m_ButtonOnIconSpriteName = string.Empty;
	public string m_ButtonOffIconSpriteName = string.Empty;
	public bool m_SwitchIconOnButtonPress = false;
	public bool m_UseButtonPressState = true;
// ICON

	protected ButtonComponent buttonCtrl;

	protected LandanoAnimatedSprite m_AnimatedSprite;
	[SerializeField]
	protected LandanoSprite m_Sprite;

	protected bool m_Initialized = false;

	protected virtual void Start()
	{
		// Skipped when something already initialized the button, such as an earlier SetButtonOn
		// call, so the state set there is not overwritten by the serialized m_ButtonOn.
		if (!m_Initialized)
		{
			SetButtonOn(m_ButtonOn);
		}

		Initialize();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Unregisters from touch handling only if Initialize created the component.
		if (buttonCtrl != null)
		{
			buttonCtrl.UnregisterTouchComponent();
			buttonCtrl = null;
		}

		m_AnimatedSprite = null;
		m_Sprite = null;

		m_ButtonFireSFX = null;
		m_ButtonIsDownSFX = null;
	}

// P U B L I C

// Cancel a button state.
	public virtual void CancelButton ()
	{
		if (buttonCtrl != null)
		{
			// Claimed touches are cleared before the cancel handler runs; nothing happens if the
			// button was never initialized.
			buttonCtrl.getTouchHandler().m_claimedTouches.Clear();
			OnButtonCancel();
		}

	}

	public virtual void SetButtonOn(bool buttonOn)
	{
		Initialize();

		m_ButtonOn = buttonOn;

		if (m_ButtonOn)
		{
			// The animated sprite takes precedence; the plain sprite is switched only when there
			// is no animated one and a name is set, and an empty icon name leaves the icon alone.
			if (m_AnimatedSprite != null)
			{
				m_AnimatedSprite.Play(m_ButtonOnAnimationId, false);
			}
			else if (m_Sprite != null && m_ButtonOnSpriteName != string.Empty)
			{
				m_Sprite.SwitchSprite(m_ButtonOnSpriteName);
			}

			if (m_IconSprite != null && m_ButtonOnIconSpriteName != string.Empty)
			{
				m_IconSprite.SwitchSprite(m_ButtonOnIconSpriteName);
			}
		}
		else
		{
			if (m_AnimatedSprite != null)
			{
				m_AnimatedSprite.Play(m_ButtonOffAnimationId, false);
			}
			else if (m_Sprite != null && m_ButtonOffSpriteName != string.Empty)
			{
				m_Sprite.SwitchSprite(m_ButtonOffSpriteName);
			}

			if (m_IconSprite != null && m_ButtonOffIconSpriteName != string.Empty)
			{
				m_IconSprite.SwitchSprite(m_ButtonOffIconSpriteName);
			}
		}
	}


	protected virtual void Initialize()
	{
		if (!m_Initialized)
		{
			// Set first so repeated calls, including the one inside SetButtonOn, create and
			// register only one ButtonComponent.
			m_Initialized = true;

			buttonCtrl = new ButtonComponent(this);
			buttonCtrl.RegisterTouchComponent(m_TouchPriority);
			buttonCtrl.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
			buttonCtrl.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;

			m_AnimatedSprite = gameObject.GetComponent<LandanoAnimatedSprite>();

			// A sprite assigned in the inspector is kept; otherwise one on the same GameObject is
			// looked up.
			if (m_Sprite == null)
			{
				m_Sprite = gameObject.GetComponent<LandanoSprite>();
			}
		}
	}


// S T A T E S

	public virtual bool OnButtonDown()
	{
		if (IsActive())
		{
			// With press state enabled, an off button shows its on visuals while held; OnButtonUp
			// and OnButtonCancel put the off visuals back.
			if (m_UseButtonPressState && !m_ButtonOn)
			{
				if (m_AnimatedSprite != null)
				{
					m_AnimatedSprite.Play(m_ButtonOnAnimationId, false);
				}
				else if (m_Sprite != null && m_ButtonOnSpriteName != string.Empty)
				{
					m_Sprite.SwitchSprite(m_ButtonOnSpriteName);
				}

				if (m_SwitchIconOnButtonPress && m_IconSprite != null && m_ButtonOnIconSpriteName != string.Empty)
				{
					m_IconSprite.SwitchSprite(m_ButtonOnIconSpriteName);
				}
			}

			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonDown;

			// Locks touch on press; OnButtonFire and OnButtonCancel unlock it.
			IsTouchLocked = true;
			NotifyObservers(buttonCtrl.m_ButtonState);

			return true;
		}

		return false;
	}

	
	public virtual void OnButtonUp()
	{
		if (m_UseButtonPressState && !m_ButtonOn) {
			if (m_AnimatedSprite != null){
				m_AnimatedSprite.Play(m_ButtonOffAnimationId, false);
			} else if (m_Sprite != null && m_ButtonOnSpriteName != string.Empty) {
				m_Sprite.SwitchSprite(m_ButtonOffSpriteName);
			}

			if (m_SwitchIconOnButtonPress && m_IconSprite != null && m_ButtonOnIconSpriteName != string.Empty) {
				m_IconSprite.SwitchSprite(m_ButtonOffIconSpriteName);
			}
		}
		
		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonUp;
		NotifyObservers(buttonCtrl.m_ButtonState);
	}


	public virtual void OnButtonFire()
	{
		// The sound is chosen from the state before the flip: an on button plays
		// m_ButtonIsDownSFX, an off one m_ButtonFireSFX.
		if (m_ButtonOn)
		{
			if (m_ButtonIsDownSFX != null)
			{
				AudioManager.Instance.PlayUISFX(m_ButtonIsDownSFX, true);
			}
		}
		else
		{
			if (m_ButtonFireSFX != null)
			{
				AudioManager.Instance.PlayUISFX(m_ButtonFireSFX, true);
			}
		}
		
		m_ButtonOn = !m_ButtonOn;

		SetButtonOn(m_ButtonOn);

		if (buttonCtrl != null)
		{
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonFire;
			IsTouchLocked = false;
			NotifyObservers(buttonCtrl.m_ButtonState);
		}
	}


	public virtual void OnButtonCancel()
	{
		if (m_UseButtonPressState && !m_ButtonOn)
		{
			if(m_AnimatedSprite != null){
				m_AnimatedSprite.Play(m_ButtonOffAnimationId, false);
			}
			else if(m_Sprite!=null && m_ButtonOnSpriteName!=string.Empty){
				m_Sprite.SwitchSprite(m_ButtonOffSpriteName);
			}

			if(m_SwitchIconOnButtonPress && m_IconSprite!=null && m_ButtonOnIconSpriteName!=string.Empty){
				m_IconSprite.SwitchSprite(m_ButtonOffIconSpriteName);
			}
		}

		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonCancel;
		IsTouchLocked = false;
		NotifyObservers(buttonCtrl.m_ButtonState);
	}


	public override void NotifyObservers(object aArgs)
	{
		base.NotifyObservers(aArgs);
		// The state is reset after observers are told, so between events the stored state reads
		// ButtonIdle.
		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonIdle;
	}
}
