/*
 * Drives a touchable sprite button through down, up, fire and cancel states. Awake creates a
 * ButtonComponent that registers touch handling with the configured priority and copies the
 * swallow, multi-touch, cancel-previous and cancel-threshold settings onto its handler. Each On*
 * handler writes the new state into that component, swaps sprites, plays sounds, moves the icon,
 * raises its event and notifies observers. The NotifyObservers override sends the current state
 * and then resets it to ButtonIdle, and observers can test a notification with IsFired, IsDown,
 * IsUp or IsCanceled.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void UIButtonResponse();
public class UIButton: BaseTouchable, IButton {
	public bool m_IsEnabled = true;
	
	public event UIButtonResponse ButtonDownResponse, ButtonUpResponse, ButtonFiredResponse, ButtonCancelResponse;
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
	public bool m_SwallowsTouches = true;

	public bool m_UseMultiTouches = true;

	public LandanoSprite m_Sprite;
	public string m_ButtonUpSpriteName = string.Empty, m_ButtonDownSpriteName = string.Empty, m_ButtonDisableSpriteName = string.Empty;
	public LandanoSprite m_IconSprite;
	public Transform m_IconObject;
	public string m_IconEnableSpriteName = string.Empty, m_IconDisableSpriteName = string.Empty;
	public int m_UIButtonID;

	public AudioClip m_ButtonFireSFX, m_ButtonDownSFX;
	public bool m_IsPlaySFXOneShot = true;

	public bool m_TelemetryEnabled;
	public bool m_MuteSFX;

	[SerializeField]
	protected Vector3 m_IconObjectDownOffset = Vector3.zero;
	protected Vector3 m_IconObjectInitialPosition;

	protected ButtonComponent buttonCtrl;

	public bool m_CancelPreviousTouches;

	/// <summary>
	/// Reads ButtonIdle without a controller; since each On* handler ends by notifying, which
	/// resets the state, it also reads ButtonIdle once a handler has returned.
	/// </summary>
	public ButtonComponent.ButtonState State {
		get {
			if(buttonCtrl != null) {
				return buttonCtrl.m_ButtonState;
			}
			else {
				return ButtonComponent.ButtonState.ButtonIdle;
			}
		}
	}
	
	public TouchHandler.Priority TouchPriority {
		get { 
			return m_TouchPriority; 
		}
		set {
			SetTouchPriority(value);
		}
	}

	/// <summary>
	/// buttonCtrl is dereferenced without a check, so this works only between Awake and OnDestroy.
	/// </summary>
	public TouchHandler TouchHandler {
		get {
			return buttonCtrl.getTouchHandler();
		}
	}

	public float m_CancelThreshold;
	public float CancelThreshold {
		get { 
			return m_CancelThreshold; 
		}
		// Writes through to buttonCtrl, so it needs Awake to have run; before that, set
		// m_CancelThreshold directly and Awake copies it.
		set {
			m_CancelThreshold = value;
			buttonCtrl.m_CancelThreshold = m_CancelThreshold;
		}
	}

	public string m_ActionKey;

	protected virtual void Awake() {
		// m_UseMultiTouches and m_CancelPreviousTouches are read only here; later changes reach
		// the handler only through SetSwallowsTouches, TouchPriority and CancelThreshold.
		buttonCtrl = new ButtonComponent(this);
		buttonCtrl.RegisterTouchComponent(m_TouchPriority);
		buttonCtrl.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		buttonCtrl.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;

		buttonCtrl.getTouchHandler().m_CancelPreviousTouches = m_CancelPreviousTouches;
		buttonCtrl.m_CancelThreshold = m_CancelThreshold;
	}
	
	protected virtual void Start() {
		if(m_IconObject != null) {
			// Captured once so the down offset and every reset are relative to this rest position.
			m_IconObjectInitialPosition = m_IconObject.gameObject.transform.localPosition;
		}

		RefreshVisualStartState();
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		if (buttonCtrl != null) {
			buttonCtrl.UnregisterTouchComponent();
			buttonCtrl = null;
		}
	}

	public void SetSwallowsTouches(bool swallowsTouches) {
		// Before Awake or after OnDestroy the call changes nothing, not even the field.
		if(buttonCtrl != null) {
			m_SwallowsTouches = swallowsTouches;
			buttonCtrl.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		}
	}

	public virtual void SwitchSprite(string name) {
		if (m_Sprite != null && !string.IsNullOrEmpty(name)) {
			m_Sprite.SwitchSprite(name);
		}
	}

	public virtual void SwitchIconSprite(string name) {
		if(m_IconSprite != null && !string.IsNullOrEmpty(name)) {
			m_IconSprite.SwitchSprite(name);
		}
	}

    /// <summary>
    /// Only the flag and sprites change; OnButtonDown is the only handler that refuses input when
    /// disabled, and OnButtonCancel checks the flag only to keep the disabled sprite.
    /// </summary>
    public virtual void SetEnabled(bool isEnabled) {
	    m_IsEnabled = isEnabled;
		
		if(m_IsEnabled) {
			SwitchSprite(m_ButtonUpSpriteName);
			SwitchIconSprite(m_IconEnableSpriteName);
		}
		else {
			SwitchSprite(m_ButtonDisableSpriteName);
			SwitchIconSprite(m_IconDisableSpriteName);
		}
	}

    public virtual void RefreshVisualStartState() {
		if(m_Sprite == null) {
			m_Sprite = GetComponentInChildren<LandanoSprite>();
		}

		if(!m_IsEnabled) {
			SwitchSprite(m_ButtonDisableSpriteName);
			SwitchIconSprite(m_IconDisableSpriteName);
		}
		else {
			SwitchSprite(m_ButtonUpSpriteName);
			SwitchIconSprite(m_IconEnableSpriteName);
		}
	}

	public virtual bool OnButtonDown() {
		// Returns true only when the press is accepted; a refused press leaves state, sprites and
		// observers untouched.
		if(IsActive() && m_IsEnabled) {
			// Set before NotifyObservers because that call sends the controller's current state
			// and then resets it.
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonDown;
			m_State = BaseTouchableState.isActive;
			SwitchSprite(m_ButtonDownSpriteName);
			if(m_ButtonDownSFX != null && !m_MuteSFX) {
				AudioManager.Instance.PlayUISFX(m_ButtonDownSFX, m_IsPlaySFXOneShot);
			}
			
			if(ButtonDownResponse != null) {
				ButtonDownResponse();
			}

			NotifyObservers();

			if(m_IconObject != null) {
				m_IconObject.gameObject.transform.localPosition = m_IconObjectInitialPosition + m_IconObjectDownOffset;
			}

			return true;
		}

		return false;
	}

	public virtual void OnButtonUp() {
		if(buttonCtrl != null) {
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonUp;
		}
		SwitchSprite(m_ButtonUpSpriteName);
		
		if (ButtonUpResponse != null) {
			ButtonUpResponse();
		}

		if(m_IconObject != null) {
			m_IconObject.gameObject.transform.localPosition = m_IconObjectInitialPosition;
		}

		NotifyObservers();
	}

	public virtual void OnButtonFire() {
		SwitchSprite(m_ButtonUpSpriteName);

		if(m_TelemetryEnabled){
			string buttonName = string.Empty;
			TelemetryContext context = SingletonComponent<LandanoTelemetryWrapper>.Instance.GetCurrentContext();
			if(context != null){
				// The event name is the optional context name plus a dot, then the object name and
				// "_Tapped"; context "Shop" and object "Buy" give "Shop.Buy_Tapped".
				buttonName = context.ContextName+".";
			}
			buttonName = buttonName+name+"_Tapped";
			LockableItem lockableItem = GetComponent<LockableItem>();
			// A still-locked LockableItem on the same object adds its item name under
			// LockedItemSelected.
			if(lockableItem != null && !lockableItem.IsItemPackUnlocked){
				Dictionary<string,string> eventArgs = new Dictionary<string, string>();
				eventArgs["LockedItemSelected"] = lockableItem.ItemName;
				LandanoTelemetryWrapper.LogEvent(buttonName,eventArgs);
			}else{
				LandanoTelemetryWrapper.LogEvent(buttonName, null);
			}
		}

		if (buttonCtrl != null) {
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonFire;
			m_State = BaseTouchableState.isDeactive;

			if (ButtonFiredResponse != null) {
				ButtonFiredResponse();
			}

			NotifyObservers();
		}

		// The fire sound plays even without a controller, unlike the state change and
		// notifications above.
		if (m_ButtonFireSFX != null && !m_MuteSFX) {
			AudioManager.Instance.PlayUISFX(m_ButtonFireSFX, m_IsPlaySFXOneShot);
		}

		if(m_IconObject != null) {
			m_IconObject.gameObject.transform.localPosition = m_IconObjectInitialPosition;
		}
	}
	
	public virtual void OnButtonCancel() {
		if(buttonCtrl != null) {
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonCancel;
		}
		m_State = BaseTouchableState.isDeactive;
		if(m_IsEnabled) {
			SwitchSprite(m_ButtonUpSpriteName);
		}

		if(ButtonCancelResponse != null) {
			ButtonCancelResponse();
		}

		if(m_IconObject != null) {
			m_IconObject.gameObject.transform.localPosition = m_IconObjectInitialPosition;
		}

		NotifyObservers();
	}
	
	public override void NotifyObservers(object args = null) {
		// For null or any ButtonState argument the controller's current state is sent, not the
		// passed value; other arguments are forwarded unchanged.
		if(args == null || args is ButtonComponent.ButtonState) {
			if(buttonCtrl != null) {
				base.NotifyObservers(buttonCtrl.m_ButtonState);

				// Checked again because observers run in between and OnDestroy clears buttonCtrl.
				if(buttonCtrl != null) {
					buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonIdle;
				}
			}
		}
		else {
			base.NotifyObservers(args);
		}
	}

	public void CancelButton() {
		if(buttonCtrl != null) {
			// Claimed touches are cleared before the cancel is reported; without a controller
			// nothing happens.
			buttonCtrl.getTouchHandler().m_claimedTouches.Clear();
			OnButtonCancel();
		}
	}
	
	// legacy functions
	public bool IsFired(ISubject subject, object args) {
		// The && stops when the subject is another object, so args is unboxed only for this
		// button, and there it must be a boxed ButtonState or the cast throws.
		return subject as UIButton == this && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire;
	}

	public bool IsDown(ISubject subject, object args) {
		return subject as UIButton == this && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonDown;
	}

	public bool IsUp(ISubject subject, object args) {
		return subject as UIButton == this && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonUp;
	}

	public bool IsCanceled(ISubject subject, object args) {
		return subject as UIButton == this && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonCancel;
	}

	private void SetTouchPriority(TouchHandler.Priority priority) {
		// Stored even before Awake so registration there uses it; afterwards it is also pushed to
		// the live handler.
		m_TouchPriority = priority;
		
		if(buttonCtrl != null) {
			TouchHandler touchHandler = buttonCtrl.getTouchHandler();

			if(touchHandler != null) {
				touchHandler.priority = priority;
			}
		}
	}
}

public static class UIButtonExtensions {
	/// <summary>
	/// Calls written as button.IsFired(...) bind to the UIButton instance methods of the same
	/// signature, so these run only when called as UIButtonExtensions.IsFired(...) and the like.
	/// </summary>
	public static bool IsFired(this UIButton self, ISubject subject, object args) {
		return subject as UIButton == self && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire;
	}
	
	public static bool IsDown(this UIButton self, ISubject subject, object args) {
		return subject as UIButton == self && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonDown;
	}
	
	public static bool IsUp(this UIButton self, ISubject subject, object args) {
		return subject as UIButton == self && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonUp;
	}
	
	public static bool IsCanceled(this UIButton self, ISubject subject, object args) {
		return subject as UIButton == self && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonCancel;
	}
}
