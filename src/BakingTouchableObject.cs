using UnityEngine;

/// <summary>
/// The part of a recipe item or tool that takes touches. While it is active, a touch on its collider is claimed, and
/// a draggable one then follows the finger (keeping where it was grabbed, and its depth) until the touch ends, even
/// if it is made inactive meanwhile. Its observers are told of each touch's state (TouchableComponentState).
/// </summary>
public class BakingTouchableObject : Subject, ITouchable
{
	#region Fields
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;

	[SerializeField]
	protected bool m_IsDraggable = true;
	[SerializeField]
	protected bool m_IsActive = true;

	private TouchableComponent m_TouchableComponent;
	private Vector3 m_GrabOffset;
	#endregion

	#region Properties
	/// <summary>
	/// Whether a touch on the object is taken.
	/// </summary>
	public bool IsActive
	{
		get { return m_IsActive; }
		set { m_IsActive = value; }
	}

	public bool IsDraggable
	{
		get { return m_IsDraggable; }
	}

	/// <summary>
	/// The world position of the last touch on the object.
	/// </summary>
	public Vector3 LastTouchWorldPosition { get; private set; }
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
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
		if (!m_IsActive)
		{
			return false;
		}
		Vector3 world = ToWorld(evt.position);
		m_GrabOffset = transform.position - world;
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		Vector3 world = ToWorld(evt.position);
		if (m_IsDraggable)
		{
			transform.position = new Vector3(world.x + m_GrabOffset.x, world.y + m_GrabOffset.y, transform.position.z);
		}
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		ToWorld(evt.position);
		NotifyObservers(m_TouchableComponent.m_TouchComponentState);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The world point of the screen point, through the camera that shows the object; kept as the last touch.
	/// </summary>
	private Vector3 ToWorld(Vector2 screenPosition)
	{
		Vector3 world = CameraManager.Instance.CameraFor(gameObject).ScreenToWorldPoint(screenPosition);
		LastTouchWorldPosition = new Vector3(world.x, world.y, transform.position.z);
		return LastTouchWorldPosition;
	}
	#endregion
}
