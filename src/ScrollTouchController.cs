using UnityEngine;

/// <summary>
/// The touch area of a scroll item controller. A touch on its collider is down until it has gone farther than the
/// scroll threshold (in pixels) along the controller's axis from where it began; from then on it is a touch scroll.
/// It hands each touch's begin, moves and end to the controller's scroll behaviour, which tells the controller's
/// observers of them (TouchState says which).
/// </summary>
public class ScrollTouchController : MonoBehaviour, ITouchable
{
	#region Enums
	public enum TouchSubStates
	{
		NotTouching,
		TouchDown,
		TouchScroll
	}
	#endregion

	#region Fields
	public ScrollItemController m_ScrollItemController;
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
	public float m_ScrollThreshold = 10f;

	private TouchableComponent m_TouchableComponent;
	private Vector2 m_TouchDownPosition;
	#endregion

	#region Properties
	public TouchSubStates TouchSubState { get; private set; }

	/// <summary>
	/// Where the touch is: began, moved, ended or cancelled.
	/// </summary>
	public TouchableComponent.TouchableComponentState TouchState { get; private set; }

	/// <summary>
	/// The screen position of the touch.
	/// </summary>
	public Vector2 TouchPosition { get; private set; }

	/// <summary>
	/// The screen position of the touch before its last move.
	/// </summary>
	public Vector2 PreviousTouchPosition { get; private set; }
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
	}

	protected virtual void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		TouchSubState = TouchSubStates.TouchDown;
		TouchState = TouchableComponent.TouchableComponentState.TouchBegan;
		m_TouchDownPosition = PreviousTouchPosition = TouchPosition = evt.position;
		m_ScrollItemController.ScrollBehaviour.OnScrollTouchBegin(this);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		PreviousTouchPosition = TouchPosition;
		TouchPosition = evt.position;
		TouchState = TouchableComponent.TouchableComponentState.TouchMoved;
		Vector2 drag = TouchPosition - m_TouchDownPosition;
		if (TouchSubState == TouchSubStates.TouchDown && Mathf.Abs(m_ScrollItemController.m_IsVertical ? drag.y : drag.x) > m_ScrollThreshold)
		{
			TouchSubState = TouchSubStates.TouchScroll;
		}
		m_ScrollItemController.ScrollBehaviour.OnScrollTouchMove(this);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		TouchState = m_TouchableComponent.m_TouchComponentState;
		m_ScrollItemController.ScrollBehaviour.OnScrollTouchEnd(this);
		TouchSubState = TouchSubStates.NotTouching;
	}
	#endregion
}
