using UnityEngine;

/// <summary>
/// Scrolls a scroll item controller: a touch scroll drags its items along the axis, momentum then glides on at the
/// speed of the drag and slows by Deceleration (units per second each second) until it stops, and ScrollTo moves to an
/// item at a speed. A stopped glide on a snapping controller scrolls to the selected item at SnapSpeed. What a touch's
/// end starts is the subclass's rule. A move counts as within the drag angle when it is no more than DragAngle degrees
/// off the axis. The controller's observers are told of the touch's begin and moves, and of a scroll to an item
/// that snaps it once it is there.
/// </summary>
public abstract class MomentumScrollBehaviour
{
	#region Fields
	protected ScrollItemController m_ScrollItemController;
	protected bool m_IsWithinDragAngle;

	private float m_Velocity;
	private bool m_IsMomentum;
	private bool m_IsScrollingTo;
	private float m_TargetPosition;
	private float m_TargetSpeed;
	private float m_LastMoveTime;
	private float m_PendingDrag;
	private bool m_SnapsOnArrival;
	#endregion

	#region Constructor
	public MomentumScrollBehaviour(ScrollItemController scrollItemController)
	{
		m_ScrollItemController = scrollItemController;
	}
	#endregion

	#region Properties
	/// <summary>
	/// The speed of a snap to an item; 0 for no snap.
	/// </summary>
	public float SnapSpeed { get; set; }

	public float DragAngle { get; set; } = 30f;

	public float Deceleration { get; set; } = 1500f;

	/// <summary>
	/// Whether the items glide on by themselves.
	/// </summary>
	public bool IsMomentum
	{
		get { return m_IsMomentum; }
	}
	#endregion

	#region Scroll Touches
	public virtual void OnScrollTouchBegin(ScrollTouchController scrollTouchCtrl)
	{
		OnScrollFinished();
		m_PendingDrag = 0f;
		m_LastMoveTime = Time.time;
		m_ScrollItemController.IsItemControllerMoved = false;
		m_ScrollItemController.NotifyObservers(scrollTouchCtrl);
	}

	/// <summary>
	/// A touch scroll moves the items with the touch, and the speed of the drag is measured.
	/// </summary>
	public virtual void OnScrollTouchMove(ScrollTouchController scrollTouchCtrl)
	{
		Vector2 move = scrollTouchCtrl.TouchPosition - scrollTouchCtrl.PreviousTouchPosition;
		float along = m_ScrollItemController.m_IsVertical ? move.y : move.x;
		float across = m_ScrollItemController.m_IsVertical ? move.x : move.y;
		m_IsWithinDragAngle = Mathf.Atan2(Mathf.Abs(across), Mathf.Abs(along)) * Mathf.Rad2Deg <= DragAngle;
		m_ScrollItemController.NotifyObservers(scrollTouchCtrl);
		if (scrollTouchCtrl.TouchSubState != ScrollTouchController.TouchSubStates.TouchScroll)
		{
			return;
		}
		m_ScrollItemController.IsItemControllerMoved = true;
		m_ScrollItemController.ScrollPosition -= along;
		m_PendingDrag -= along;
		if (Time.time > m_LastMoveTime)
		{
			m_Velocity = m_PendingDrag / (Time.time - m_LastMoveTime);
			m_PendingDrag = 0f;
			m_LastMoveTime = Time.time;
		}
	}

	public abstract void OnScrollTouchEnd(ScrollTouchController scrollTouchCtrl);
	#endregion

	#region Scrolling
	/// <summary>
	/// Glides on at the speed of the last drag.
	/// </summary>
	public void StartScrollMomentum(ScrollTouchController scrollTouchCtrl)
	{
		m_IsScrollingTo = false;
		m_IsMomentum = true;
		m_ScrollItemController.IsScrolling = true;
	}

	/// <summary>
	/// Glides on at the velocity (units per second), slowing as after a drag.
	/// </summary>
	public void ScrollAtMomemtumVelocity(float velocity)
	{
		m_Velocity = velocity;
		m_IsScrollingTo = false;
		m_IsMomentum = true;
		m_ScrollItemController.IsScrolling = true;
	}

	/// <summary>
	/// Scrolls at the speed (units per second) until the item stands at the controller's origin; snapItem tells the
	/// controller's observers that the item snapped once it is there. The last flag is taken as the callers give it.
	/// </summary>
	public void ScrollTo(float speed, int itemIndex, bool snapItem, bool flag2)
	{
		m_IsMomentum = false;
		m_IsScrollingTo = true;
		m_SnapsOnArrival = snapItem;
		m_TargetPosition = m_ScrollItemController.GetReferencePosition(itemIndex);
		m_TargetSpeed = speed;
		m_ScrollItemController.IsScrolling = true;
	}

	protected virtual void OnScrollFinished()
	{
		m_IsMomentum = false;
		m_IsScrollingTo = false;
		m_SnapsOnArrival = false;
		m_Velocity = 0f;
		m_ScrollItemController.IsScrolling = false;
	}

	/// <summary>
	/// Runs a frame of the momentum or of the scroll to an item.
	/// </summary>
	public void UpdateScroll()
	{
		if (m_IsMomentum)
		{
			float slowed = m_Velocity - Mathf.Sign(m_Velocity) * Deceleration * Time.deltaTime;
			if (slowed * m_Velocity > 0f)
			{
				m_Velocity = slowed;
				m_ScrollItemController.ScrollPosition += m_Velocity * Time.deltaTime;
			}
			else if (m_ScrollItemController.SnapItems && SnapSpeed > 0f)
			{
				ScrollTo(SnapSpeed, m_ScrollItemController.ScrollItemReferenceIndex[m_ScrollItemController.SelectedIndex], true, false);
			}
			else
			{
				OnScrollFinished();
			}
		}
		if (m_IsScrollingTo)
		{
			m_ScrollItemController.ScrollPosition = Mathf.MoveTowards(m_ScrollItemController.ScrollPosition, m_TargetPosition, m_TargetSpeed * Time.deltaTime);
			if (m_ScrollItemController.ScrollPosition == m_TargetPosition)
			{
				bool snapped = m_SnapsOnArrival;
				OnScrollFinished();
				if (snapped)
				{
					m_ScrollItemController.NotifyObservers(ScrollItemController.eScrollEvent.ItemSnapped);
				}
			}
		}
	}
	#endregion
}
