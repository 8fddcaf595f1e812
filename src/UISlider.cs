/*
 * Maps a ratio from 0 to 1 onto both a value between m_MinValue and m_MaxValue and a slider
 * position between two bound transforms. Awake registers touch handling, hooks the optional min
 * and max buttons, converts the bounds into this transform's local space and only then applies the
 * initial ratio, which needs those positions. Touches set the ratio from the finger's position
 * along the axis, and every SetRatio notifies observers with the current value.
 */
using UnityEngine;

[RequireComponent( typeof(BoxCollider))]
public class UISlider : SubjectObserver, ITouchable {
	public UIButton m_MinButton;
	public Transform m_MinBound;
	public float m_MinValue = 0f;

	public UIButton m_MaxButton;
	public Transform m_MaxBound;
	public float m_MaxValue = 1f;

	public float m_ValueVelocity = 0.4f;
	public Transform m_Slider;
	public Camera m_Camera;
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	public bool m_SwallowsTouches = true;
	public float m_InitialRatio = 0.5f;
	public bool m_IsHorizontal = true;
		
	public bool m_UseMultiTouches = true;

	protected TouchableComponent m_TouchableComponent;
	
	protected Vector3 m_MinLocalPosition;
	protected Vector3 m_MaxLocalPosition;
	protected float m_DistanceBetweenMinMax;

	protected float m_Ratio = 0.5f;
	public float Ratio {
		get { return m_Ratio; }
		set {
			SetRatio(value);
		}
	}
	
	protected float m_CurrentValue = 0.5f;
	public float CurrentValue {
		get { return m_CurrentValue; }
		set {
			// Inverse of the lerp in SetRatio: with min 0 and max 10, setting 7.5 gives ratio
			// 0.75, and 15 clamps to 1.
			SetRatio((value - m_MinValue)/(m_MaxValue - m_MinValue));
		}
	}
		
	/// PRAGMA MARK - Implementation
	protected virtual void Awake() {
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;

		if(m_Camera == null) {
			m_Camera = CameraManager.Instance.GUICamera;
		}
	
		if(m_MinButton != null && m_MaxButton != null) {
			// Hooked only when both buttons exist; each press nudges the ratio once by velocity
			// times frame time, so 0.4 at a 0.016 s frame moves it 0.0064.
			m_MinButton.ButtonDownResponse += () => SetRatio(Ratio - m_ValueVelocity*Time.deltaTime);
			m_MaxButton.ButtonDownResponse += () => SetRatio(Ratio + m_ValueVelocity*Time.deltaTime);

			m_SubjectsList.Add(m_MinButton);
			m_SubjectsList.Add(m_MaxButton);
		}
        
		m_MinLocalPosition = transform.InverseTransformPoint(m_MinBound.transform.position);
		m_MaxLocalPosition = transform.InverseTransformPoint(m_MaxBound.transform.position);
		m_DistanceBetweenMinMax = m_IsHorizontal ? Mathf.Abs(m_MinLocalPosition.x - m_MaxLocalPosition.x) : Mathf.Abs(m_MinLocalPosition.y - m_MaxLocalPosition.y);

		SetRatio(m_InitialRatio);
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		if(m_TouchableComponent != null) {
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}

	protected virtual void SetRatio(float ratio) {
		// Value and position both follow the clamped ratio, so out-of-range input pins the slider
		// to a bound.
		m_Ratio = Mathf.Clamp01(ratio);
		m_CurrentValue = Mathf.Lerp(m_MinValue, m_MaxValue, m_Ratio);
		
		Vector3 newLocalPosition;
		if(m_IsHorizontal) {
			// The cross-axis coordinate is set to 0 in local space and z is kept from the slider's
			// local z before converting to world space.
			newLocalPosition = new Vector3(Mathf.Lerp(m_MinLocalPosition.x, m_MaxLocalPosition.x, m_Ratio), 0, m_Slider.transform.localPosition.z); 
		} else {
			newLocalPosition = new Vector3(0, Mathf.Lerp(m_MinLocalPosition.y, m_MaxLocalPosition.y, m_Ratio), m_Slider.transform.localPosition.z); 
		}
		Vector3 worldSpaceTransform = transform.TransformPoint(newLocalPosition);
		m_Slider.transform.position = worldSpaceTransform;

		NotifyObservers(m_CurrentValue);
	}

	#region ITouchable implementation
	public virtual bool OnTouchBegan(TouchEvent evt) {
		UpdateRatio(evt);

		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt) {
		UpdateRatio(evt);
	}

	public virtual void OnTouchEnded(TouchEvent evt) {

	}
	
	protected virtual void UpdateRatio(TouchEvent evt) {
		Vector3 worldFingerPos = m_Camera.ScreenToWorldPoint(evt.position);
		Vector3 localFingerPos = transform.InverseTransformPoint(worldFingerPos);
		if(m_IsHorizontal) {
			// With min x -2 and max x 2 the distance is 4, so a finger at local x 1 yields (1+2)/4
			// = 0.75.
			SetRatio((localFingerPos.x - m_MinLocalPosition.x) / m_DistanceBetweenMinMax);
		} else {
			SetRatio((localFingerPos.y - m_MinLocalPosition.y) / m_DistanceBetweenMinMax);
		}
	}
	#endregion
}
