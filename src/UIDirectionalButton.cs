/*
 * Splits one touch area into left and right halves at its collider's center and drives two
 * UIButtons from a single finger. Start registers a touch component, and touch begin and move
 * convert the finger to world space with the GUI camera before updating the direction. A change
 * presses the button on the finger's side and cancels the other. Observers get the new eDirection
 * whenever it changes and again on touch end.
 */
using UnityEngine;
using System;

public class UIDirectionalButton : BaseTouchable, ITouchable {
	public enum eDirection {
		NONE, LEFT, RIGHT
	}

	public TouchHandler.Priority m_TouchPriority;
	public UIButton m_ButtonLeft;
	public UIButton m_ButtonRight;

	private TouchableComponent m_TouchableComponent;
	private eDirection m_CurrentDirection;
	public eDirection Direction {
		get { return m_CurrentDirection; }
	}
	
	public bool m_SwallowsTouches = true;
	public bool m_UseMultiTouches = true;

    void Start() {
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		if(m_TouchableComponent != null) {
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}

	void UpdateDirection(Vector3 fingerPos) {
		eDirection newDir = m_CurrentDirection;
		// Matching z to the collider's center makes Contains depend only on x and y; with center x
		// 0, a finger at x -0.5 inside the bounds gives LEFT, and any point outside gives NONE.
		fingerPos.z = GetComponent<Collider>().bounds.center.z;
		
		if(!GetComponent<Collider>().bounds.Contains(fingerPos)) {
			newDir = eDirection.NONE;
		}
		else {
			if(fingerPos.x < GetComponent<Collider>().bounds.center.x) {
				newDir = eDirection.LEFT;
			}
			else {
				newDir = eDirection.RIGHT;
			}
		}

		Debug.Log("Dir: " + newDir);
		// Buttons are pressed or cancelled only on a change, so a finger held still raises no
		// repeated OnButtonDown.
		if(newDir != m_CurrentDirection) {
			if(newDir == eDirection.LEFT) {
				m_ButtonLeft.OnButtonDown();
				m_ButtonRight.OnButtonCancel();
			}
			else if(newDir == eDirection.RIGHT) {
				m_ButtonLeft.OnButtonCancel();
				m_ButtonRight.OnButtonDown();
			}
			else {
				m_ButtonLeft.OnButtonCancel();
				m_ButtonRight.OnButtonCancel();
			}
			
			m_CurrentDirection = newDir;
			NotifyObservers(m_CurrentDirection);
		}
	}

	#region ITouchable implementation
	public bool OnTouchBegan(TouchEvent evt) {
        Vector3 worldFingerPos = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
		UpdateDirection(worldFingerPos);

		return true;
	}

	public void OnTouchMoved(TouchEvent evt) {
        Vector3 worldFingerPos = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
		UpdateDirection(worldFingerPos);
	}

	public void OnTouchEnded(TouchEvent evt) {
		// Lifting the finger cancels the held button rather than firing it.
		if(m_CurrentDirection == eDirection.LEFT) {
			m_ButtonLeft.OnButtonCancel();
		}
		else if(m_CurrentDirection == eDirection.RIGHT) {
			m_ButtonRight.OnButtonCancel();
		}

		m_CurrentDirection = eDirection.NONE;
		NotifyObservers(m_CurrentDirection);
	}
	#endregion
}
