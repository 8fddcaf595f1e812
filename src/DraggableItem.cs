using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An object that the player drags (a muffin cup): while the touch lasts it follows the finger (keeping where it was
/// grabbed, and its depth). Dropped over one of its target zones it stays there; dropped anywhere else it goes back to
/// where it started, at m_MoveBackSpeed units a second. Its observers are told of the drag's start, of a drop inside a
/// zone, and of its return (eState).
/// </summary>
public class DraggableItem : Subject, ITouchable
{
	#region Types
	public enum eState
	{
		DRAG_START,
		DRAG_ENDED_INSIDE_ZONE,
		BACK_TO_INITAL
	}
	#endregion

	#region Fields
	public List<BoxCollider2D> m_TargetZones = new List<BoxCollider2D>();
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface1;
	public float m_MoveBackSpeed = 1000.0f;

	protected TouchableComponent m_TouchableComponent;
	protected Vector3 m_InitialPosition;

	private Vector3 m_GrabOffset;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		m_InitialPosition = transform.position;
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

	#region Public Methods
	/// <summary>
	/// Takes where the item is now as where it goes back to.
	/// </summary>
	public virtual void ResetInitialPosition()
	{
		m_InitialPosition = transform.position;
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		iTween.Stop(gameObject);
		m_GrabOffset = transform.position - ToWorld(evt.position);
		NotifyObservers(eState.DRAG_START);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		Vector3 world = ToWorld(evt.position);
		transform.position = new Vector3(world.x + m_GrabOffset.x, world.y + m_GrabOffset.y, transform.position.z);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (m_TargetZones.Exists(zone => zone != null && zone.enabled && zone.OverlapPoint(transform.position)))
		{
			OnItemDropInsideZone();
		}
		else
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", m_InitialPosition, "speed", m_MoveBackSpeed, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "OnMovedBack"));
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void OnItemDropInsideZone()
	{
		NotifyObservers(eState.DRAG_ENDED_INSIDE_ZONE);
	}
	#endregion

	#region Private Methods
	private void OnMovedBack()
	{
		NotifyObservers(eState.BACK_TO_INITAL);
	}

	private Vector3 ToWorld(Vector2 screenPosition)
	{
		return CameraManager.Instance.CameraFor(gameObject).ScreenToWorldPoint(screenPosition);
	}
	#endregion
}
