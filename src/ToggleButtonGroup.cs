/*
 * Keeps a set of toggle buttons mutually exclusive: on Start it observes each non-null button in
 * m_ToggleBtnList, and when one reports a fire it switches on every button with that ID, switches
 * the rest off, and passes the ID on to its own observers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToggleButtonGroup : Subject, IObserver {
	private int m_Priority;
	public List<UIToggleButton> m_ToggleBtnList = new List<UIToggleButton>();
	
	public int Priority {
		get { return m_Priority; }
		set { m_Priority = value; }
	}
	
	/// PRAGMA MARK - Implementation
	private void Start() {
		RegisterToggleBtnList();
	}
	
	protected override void OnDestroy() {
		base.OnDestroy();

		if (m_ToggleBtnList != null) {
			m_ToggleBtnList.Clear();
			m_ToggleBtnList = null;
		}
	}

	/// PRAGMA MARK - Public
	public virtual void SetActiveButton(int btnId) {
		foreach (UIToggleButton toggleBtn in m_ToggleBtnList) {
			toggleBtn.SetButtonOn(toggleBtn.m_UIButtonID == btnId);
		}
	}
	
	/// PRAGMA MARK - Private Methods
	private void RegisterToggleBtnList() {
		foreach (UIToggleButton toggleBtn in m_ToggleBtnList) {
			if (toggleBtn != null) {
				toggleBtn.RegisterObserver(this);
			}
		}
	}

	/// PRAGMA MARK - Observer
    public virtual void OnNotify(ISubject aSubject, object aArgs) {
		// Args from a toggle button are unboxed as a ButtonState, so the button must notify with
		// that type.
		if (aSubject is UIToggleButton && (ButtonComponent.ButtonState)aArgs == ButtonComponent.ButtonState.ButtonFire) {
			UIToggleButton subjectBtn = aSubject as UIToggleButton;
			SetActiveButton(subjectBtn.m_UIButtonID);

			NotifyObservers(subjectBtn.m_UIButtonID);
		}
	}
}
