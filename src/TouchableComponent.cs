using UnityEngine;

/// <summary>
/// Joins a touchable component to the touch manager. Registered with a priority, it is offered the touches that
/// begin on its object's collider (seen through the camera that shows the object: the GUI camera for the UI
/// layer, else the main camera), and hands the touches it claims to its owner, keeping the state of the last one.
/// </summary>
public class TouchableComponent
{
	#region Enums
	public enum TouchableComponentState
	{
		None,
		TouchBegan,
		TouchMoved,
		TouchEnded,
		TouchCancelled
	}
	#endregion

	#region Fields
	public TouchableComponentState m_TouchComponentState = TouchableComponentState.None;

	protected Component m_Owner;
	protected TouchHandler m_TouchHandler;

	private ITouchable m_Touchable;
	private bool m_IsHitTested;
	#endregion

	#region Constructor
	/// <summary>
	/// A component for the touchable; with hit testing, only touches that begin on its collider are offered to it.
	/// </summary>
	public TouchableComponent(ITouchable touchable, bool isHitTested)
	{
		m_Touchable = touchable;
		m_Owner = touchable as Component;
		m_IsHitTested = isHitTested;
	}
	#endregion

	#region Properties
	/// <summary>
	/// The screen position of the last touch handed on.
	/// </summary>
	public Vector2 LastPosition { get; private set; }
	#endregion

	#region Public Methods
	public void RegisterTouchComponent(TouchHandler.Priority priority)
	{
		UnregisterTouchComponent();
		m_TouchHandler = new TouchHandler(this, priority);
		TouchManager.Instance.AddHandler(m_TouchHandler);
	}

	public void UnregisterTouchComponent()
	{
		if (m_TouchHandler != null && !TouchManager.IsInstanceNull)
		{
			TouchManager.Instance.RemoveHandler(m_TouchHandler);
		}
	}

	public TouchHandler getTouchHandler()
	{
		return m_TouchHandler;
	}

	/// <summary>
	/// Whether the screen position falls on the owner's collider (a 3D box or a 2D shape).
	/// </summary>
	public bool HitTest(Vector2 screenPosition)
	{
		CameraManager cameras = CameraManager.Instance;
		if (m_Owner == null || cameras == null)
		{
			return false;
		}
		Camera camera = cameras.CameraFor(m_Owner.gameObject);
		Vector3 world = camera.ScreenToWorldPoint(screenPosition);
		Collider collider = m_Owner.GetComponent<Collider>();
		if (collider != null && collider.enabled)
		{
			Bounds bounds = collider.bounds;
			world.z = bounds.center.z;
			return bounds.Contains(world);
		}
		Collider2D collider2D = m_Owner.GetComponent<Collider2D>();
		return collider2D != null && collider2D.OverlapPoint(world);
	}
	#endregion

	#region Touch Methods
	internal virtual bool BeginTouch(TouchEvent evt)
	{
		LastPosition = evt.position;
		Behaviour behaviour = m_Owner as Behaviour;
		if ((behaviour != null && !behaviour.isActiveAndEnabled) || (m_IsHitTested && !HitTest(evt.position)))
		{
			return false;
		}
		m_TouchComponentState = TouchableComponentState.TouchBegan;
		return m_Touchable.OnTouchBegan(evt);
	}

	internal virtual void MoveTouch(TouchEvent evt)
	{
		LastPosition = evt.position;
		m_TouchComponentState = TouchableComponentState.TouchMoved;
		m_Touchable.OnTouchMoved(evt);
	}

	internal virtual void EndTouch(TouchEvent evt, bool cancelled)
	{
		LastPosition = evt.position;
		m_TouchComponentState = cancelled ? TouchableComponentState.TouchCancelled : TouchableComponentState.TouchEnded;
		m_Touchable.OnTouchEnded(evt);
	}
	#endregion
}
