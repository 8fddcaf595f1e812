/*
 * Lets a scroll tray item be dragged out of its tray. OnTouchBegan can reject touches outside the
 * scroll controller's clipping points. OnTouchMoved either waits for a drag across the scroll axis
 * that goes past a tolerance, or moves an item that has already been cloned. When the drag starts,
 * the object returned by the manager's Clone is stored as TrayPair, and from then on this item
 * follows the finger. OnTouchEnded runs the tap check, marks the item for destruction and resets
 * the touch state. A static flag shared by every instance lets only one item start a clone at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraggableItemContainer : ItemContainer {

	protected DraggableItemContainerManager m_ItemContainersManager;

	/// <summary>
	/// Shared by all instances. It is set when a drag starts a clone and cleared when a cloned
	/// item's touch ends, and while it is set no other item can start one.
	/// </summary>
	public static bool m_ThreadableActive = false;

	/// <summary>
	/// World-space distance from the last touched position that starts a drag. Only the axis across
	/// the scroll direction is checked, so in a vertical tray a delta.x of 35 starts a drag and a
	/// delta.x of -20 does not.
	/// </summary>
	public Vector2 m_DragDeltaTolerance = new Vector2(30.0f, 30.0f);
	
	public bool m_AutoDestroy = true;

	public bool m_HandleTouchesOutOfBounds = true;

	protected bool m_IsReadyForDestruction;

	/// <summary>
	/// Read by Update to put the item back when position x becomes NaN.
	/// </summary>
	private Vector3? mLastValidPosition;

	private GameObject m_OriginalContainer;
	
	// accessors and setters

	public DraggableItemContainerManager ItemContainersManager {
		get { return m_ItemContainersManager; }
		set { m_ItemContainersManager = value; }
		
	}

	public bool HasBeenCloned {
		// True once OnTouchMoved has stored the manager's Clone result.
		get { return m_OriginalContainer != null; }
		
	}

	public bool IsReadyForDestruction {
		get { return m_IsReadyForDestruction; }
	}

	public GameObject TrayPair {
		get { return m_OriginalContainer; }
		set { m_OriginalContainer = value; }
		
	}
	
	// public methods

	void Update() {

		//force position, temporary for Android devices
		if (float.IsNaN(transform.position.x)) {
			// Reached only when x is NaN, so mLastValidPosition must have been set on an earlier
			// frame.
			transform.position = mLastValidPosition.Value;
		}
		//check if position changes, to avoid setting it in weird default position in Android devices
		else if (mLastValidPosition == null || 
		         (transform.position.x != mLastValidPosition.Value.x || 
		 	transform.position.y != mLastValidPosition.Value.y)) {
			mLastValidPosition = transform.position;
		}

	}

	protected override void OnDestroy() {
		base.OnDestroy ();

		m_ItemContainersManager = null;

	}

	public void CancelDragging() {

		if( m_TouchableComponent != null && m_TouchableComponent.getTouchHandler() != null ) {
			m_TouchableComponent.getTouchHandler().CancelAllTouches();
		}

		// Removing the clone goes through the manager, so without a manager the clone is left in
		// place.
		if( HasBeenCloned && m_ItemContainersManager != null ) {
			DestroyDraggableContainer();
		}

	}

	public override bool OnTouchBegan(TouchEvent evt) {
		Vector3 mousePositionInWorld = m_AssignedCamera.ScreenToWorldPoint( new Vector3(evt.position.x, evt.position.y, 0.0f) );

		// only consider touching in the range of tray by
		// out of boundaries swipe during dragging is disabled
		if( !m_HandleTouchesOutOfBounds ) {
			// A touch passes only between these points: below begin and above end when vertical,
			// and below begin.x and above end.x when horizontal.
			Vector3 clippingBegin = m_ScrollController.BeginClippingPoint.position;
			Vector3 clippingEnd = m_ScrollController.EndClippingPoint.position;

			if( m_IsVertical ) {
				// check top
				if( mousePositionInWorld.y > clippingBegin.y ) {
					return false;
				}

				// check bottom
				if( mousePositionInWorld.y < clippingEnd.y ) {
					return false;
				}
			}

			if( !m_IsVertical ) {
				// check left
				if( mousePositionInWorld.x > clippingBegin.x ) {
					return false;
				}
				
				// check right
				if( mousePositionInWorld.x < clippingEnd.x ) {
					return false;
				}
			}
		}

		return base.OnTouchBegan (evt);
	}

	public override void OnTouchMoved (TouchEvent evt)
	{
		// Items whose data is not a draggable entry, or has dragging turned off, scroll like
		// normal items.
		if( !(ScrollDataItem is DraggableScrollDataItem) || !((DraggableScrollDataItem)ScrollDataItem).m_IsDraggable ) {
			base.OnTouchMoved (evt);
			return;
		}

		// Locked items ignore the move completely, including base scrolling.
		if((ScrollItemAssetManager.Instance != null) && (!ScrollItemAssetManager.Instance.IsUnlocked(m_ItemId))) {
			return;
		}

		if( m_IsAnimating ) {
			return;
		}

		// A drag cannot start while the tray is being moved or is still coasting.
		if (m_ScrollController != null) {
			if (m_ScrollController.IsItemControllerMoved || m_ScrollController.IsScrollingMomentum)
				return;
		}

		if( m_TouchSubState == TouchSubStates.TouchDown || m_TouchSubState == TouchSubStates.TouchDrag ) {
			Vector3 screenPointDetection = new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z);
			// Uses the original touch depth and adds m_OffSet, so the item keeps its grab point
			// under the finger.
			Vector3 mousePositionInWorld = m_AssignedCamera.ScreenToWorldPoint(screenPointDetection) + m_OffSet;
			
			m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint( new Vector3(screenPointDetection.x, screenPointDetection.y, 0.0f) );
			
			// not an empty container (has drag behavior)
			if( HasBeenCloned ) {
				// Keeps its own z, so only the 2D position follows the touch.
				transform.position = new Vector3(mousePositionInWorld.x, mousePositionInWorld.y, transform.position.z);
				NotifyObservers();
			}
			// is an empty container
			else {
				bool anAllowedDragDeltaWasPerformed = false;
				// Measured from m_LastTouchedPosition. For example, (10,0) to (45,0) gives delta.x
				// 35.
				Vector3 delta = m_CurrentTouchedPosition - m_LastTouchedPosition;
				
				if( m_IsVertical ) {
					anAllowedDragDeltaWasPerformed = delta.x > m_DragDeltaTolerance.x || delta.x < -m_DragDeltaTolerance.x;
				}
				else {
					anAllowedDragDeltaWasPerformed = delta.y > m_DragDeltaTolerance.y || delta.y < -m_DragDeltaTolerance.y;
				}

				if( anAllowedDragDeltaWasPerformed ) {
					// Another item already holds the static flag, so this move is ignored.
					if( m_ThreadableActive ) {
						return;
					}

					m_TouchState = TouchStates.TouchMove;
					m_TouchSubState = TouchSubStates.TouchDrag;
					m_ThreadableActive = true;

					// The clone is made only once per drag, because HasBeenCloned sends later
					// moves to the follow branch.
					m_OriginalContainer = m_ItemContainersManager.Clone(gameObject);
					AudioManager.Instance.PlaySFX(m_SFXTouchBegin);

					NotifyObservers();
				}
			}
		}
	}

	public override void OnTouchEnded (TouchEvent evt)
	{
		if( !(ScrollDataItem is DraggableScrollDataItem) || !((DraggableScrollDataItem)ScrollDataItem).m_IsDraggable ) {
			base.OnTouchEnded (evt);
			return;
		}

		if( m_IsAnimating ) {
			return;
		}

		m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint( new Vector3(evt.position.x, evt.position.y, 0.0f) );

		// The tap check and the end sound run only when the scroll controller did not move the
		// items during this touch.
		if (m_ScrollController != null && !m_ScrollController.IsItemControllerMoved) {
			CheckEndTapAction(evt);

			if(IsDragging() == true) {
				AudioManager.Instance.PlaySFX( m_SFXTouchEnded );
			}
		}
		
		if( HasBeenCloned ) {
			m_IsReadyForDestruction = true;
			// The flag is cleared even when m_AutoDestroy is false and the object stays for the
			// manager to remove.
			m_ThreadableActive = false;

			if( m_AutoDestroy && m_ItemContainersManager != null ) {
				DestroyDraggableContainer();
			}
		}

		m_TouchState = TouchStates.TouchEnd;
		NotifyObservers();
	
		// Reset last, so the observers notified above still see TouchEnd.
		ResetTouchStates();
	}

	public bool IsDragging() {

		return m_TouchState == TouchStates.TouchMove && m_TouchSubState == TouchSubStates.TouchDrag;

	}

	// protected methods

	protected void DestroyDraggableContainer() {
		//single item is not destroyed
		if( m_ItemContainersManager.CurrentDraggableItemContainer == this.gameObject ) {
			// The manager's current draggable container is removed through the manager. Any other
			// object is destroyed directly.
			m_ItemContainersManager.DestroyCurrentDraggableItemContainer();
		}
		//multiple items are destroyed
		else {
			Destroy(this.gameObject);
		}
	}

}
