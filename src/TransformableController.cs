using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the player move an object laid on the stage with one finger, and scale it with two, between its minimum and
/// maximum ratios of the scale it was laid with. It takes the touches that begin on its collider, and tells its
/// observers of each move and of the end of the last touch, with the touch's world point.
/// </summary>
public class TransformableController : Subject, ITouchable
{
	#region Types
	public enum eTouchEvent
	{
		MOVED,
		ENDED
	}
	#endregion

	#region Fields
	public float m_MinScaleRatio = 0.5f;
	public float m_MaxScaleRatio = 2.0f;

	private TouchableComponent m_TouchableComponent;
	private Camera m_Camera;
	private Vector3 m_BaseScale;
	private Dictionary<int, Vector3> m_TouchPoints = new Dictionary<int, Vector3>();
	private Vector3 m_Offset;
	private float m_PinchStartDistance;
	private float m_PinchStartRatio;
	#endregion

	#region Properties
	/// <summary>
	/// The world point of the last touch moved or ended.
	/// </summary>
	public Vector3 TouchPosition { get; private set; }
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Interface2);
		m_Camera = CameraManager.Instance.CameraFor(gameObject);
	}

	protected virtual void Start()
	{
		m_BaseScale = transform.localScale;
	}

	protected override void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
		base.OnDestroy();
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		m_TouchPoints[evt.fingerId] = WorldPoint(evt);
		StartGesture();
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		TouchPosition = WorldPoint(evt);
		m_TouchPoints[evt.fingerId] = TouchPosition;
		if (m_TouchPoints.Count == 1)
		{
			transform.position = new Vector3(TouchPosition.x + m_Offset.x, TouchPosition.y + m_Offset.y, transform.position.z);
		}
		else if (m_PinchStartDistance > 0f)
		{
			float ratio = Mathf.Clamp(m_PinchStartRatio * PinchDistance() / m_PinchStartDistance, m_MinScaleRatio, m_MaxScaleRatio);
			transform.localScale = m_BaseScale * ratio;
		}
		NotifyObservers(eTouchEvent.MOVED);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		TouchPosition = WorldPoint(evt);
		m_TouchPoints.Remove(evt.fingerId);
		if (m_TouchPoints.Count > 0)
		{
			StartGesture();
		}
		else
		{
			NotifyObservers(eTouchEvent.ENDED);
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// One finger drags the object from where it took it; two pinch it from its scale now.
	/// </summary>
	private void StartGesture()
	{
		if (m_TouchPoints.Count == 1)
		{
			foreach (Vector3 point in m_TouchPoints.Values)
			{
				m_Offset = transform.position - point;
			}
		}
		else
		{
			m_PinchStartDistance = PinchDistance();
			m_PinchStartRatio = m_BaseScale.x != 0f ? transform.localScale.x / m_BaseScale.x : 1f;
		}
	}

	/// <summary>
	/// The distance between the first two fingers.
	/// </summary>
	private float PinchDistance()
	{
		List<Vector3> points = new List<Vector3>(m_TouchPoints.Values);
		return Vector2.Distance(points[0], points[1]);
	}

	private Vector3 WorldPoint(TouchEvent evt)
	{
		return m_Camera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
	}
	#endregion
}
