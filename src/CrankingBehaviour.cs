using UnityEngine;

/// <summary>
/// A crank that the player turns round its centre (this object's position) by dragging its handle (a touchable that
/// is not dragged along); the crank turns with the finger. Its observers are told, each time it turns, which way it
/// turns (seen on the screen), and that it stopped when the finger lets go. m_RotationDirection is the way that works
/// the machine.
/// </summary>
public class CrankingBehaviour : SubjectObserver
{
	#region Types
	public enum eStates
	{
		STOPPED,
		MOVING_CLOCKWISE,
		MOVING_COUNTER_CLOCKWISE
	}

	public enum eRotationDirection
	{
		CLOCKWISE,
		COUNTER_CLOCKWISE
	}
	#endregion

	#region Fields
	public eRotationDirection m_RotationDirection = eRotationDirection.CLOCKWISE;
	public BakingTouchableObject m_Handle;

	private float m_LastAngle;
	#endregion

	#region Properties
	/// <summary>
	/// Whether the handle takes touches.
	/// </summary>
	public bool IsActive
	{
		set
		{
			if (m_Handle != null)
			{
				m_Handle.IsActive = value;
			}
		}
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Start()
	{
		base.Start();
		if (m_Handle != null)
		{
			m_Handle.RegisterObserver(this);
		}
	}
	#endregion

	#region Public Methods
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject != m_Handle || !(args is TouchableComponent.TouchableComponentState))
		{
			return;
		}
		switch ((TouchableComponent.TouchableComponentState)args)
		{
			case TouchableComponent.TouchableComponentState.TouchBegan:
				m_LastAngle = AngleOf(m_Handle.LastTouchWorldPosition);
				break;
			case TouchableComponent.TouchableComponentState.TouchMoved:
				float angle = AngleOf(m_Handle.LastTouchWorldPosition);
				float delta = Mathf.Repeat(angle - m_LastAngle + 180f, 360f) - 180f;
				m_LastAngle = angle;
				if (delta != 0f)
				{
					transform.Rotate(0f, 0f, delta);
					NotifyObservers(delta < 0f ? eStates.MOVING_CLOCKWISE : eStates.MOVING_COUNTER_CLOCKWISE);
				}
				break;
			case TouchableComponent.TouchableComponentState.TouchEnded:
			case TouchableComponent.TouchableComponentState.TouchCancelled:
				NotifyObservers(eStates.STOPPED);
				break;
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The angle, in degrees, of the world point around the crank's centre.
	/// </summary>
	private float AngleOf(Vector3 point)
	{
		return Mathf.Atan2(point.y - transform.position.y, point.x - transform.position.x) * Mathf.Rad2Deg;
	}
	#endregion
}
