using UnityEngine;

/// <summary>
/// A slot of a scroll list that shows one of its items (the item's object, Item, among its children). It takes the
/// touches on its collider without keeping them from the list's touch area beneath, so a drag along the list still
/// scrolls it; it tells its observers of the touch's begin, moves and end, and a touch that ends near where it began
/// without scrolling the list is a tap.
/// </summary>
public class ItemContainer : Subject, ITouchable
{
	#region Types
	public enum TouchStates
	{
		NoTouch,
		TouchBegin,
		TouchMove,
		TouchEnd
	}

	public enum TouchSubStates
	{
		NotTouching,
		TouchDown,
		TouchDrag
	}
	#endregion

	#region Fields
	public string m_ItemId = string.Empty;
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface1;
	public AudioClip m_SFXTouchBegin;
	public AudioClip m_SFXTouchEnded;

	/// <summary>
	/// How far (in world units) a touch may move and still be a tap.
	/// </summary>
	public float m_TapTolerance = 20.0f;

	[SerializeField]
	protected GameObject m_Item;
	[SerializeField]
	protected ScrollDataItem m_ScrollDataItem;
	[SerializeField]
	protected ScrollItemController m_ScrollController;
	[SerializeField]
	protected bool m_IsVertical;

	protected TouchableComponent m_TouchableComponent;
	protected Camera m_AssignedCamera;
	protected bool m_IsAnimating;
	protected TouchStates m_TouchState = TouchStates.NoTouch;
	protected TouchSubStates m_TouchSubState = TouchSubStates.NotTouching;
	protected Vector3 m_ScreenPoint;
	protected Vector3 m_OffSet;
	protected Vector3 m_CurrentTouchedPosition;
	protected Vector3 m_LastTouchedPosition;

	private bool m_IsTapped;
	#endregion

	#region Properties
	/// <summary>
	/// The object of the item that the container shows.
	/// </summary>
	public GameObject Item
	{
		get { return m_Item; }
	}

	public ScrollDataItem ScrollDataItem
	{
		get { return m_ScrollDataItem; }
	}

	public TouchStates TouchState
	{
		get { return m_TouchState; }
	}

	/// <summary>
	/// Whether the touch that has just ended was a tap.
	/// </summary>
	public bool IsTapped
	{
		get { return m_IsTapped; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
		m_AssignedCamera = CameraManager.Instance.CameraFor(gameObject);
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
	/// Makes the container show the scroll list's item in the scroll list of the controller.
	/// </summary>
	public void Init(ScrollItemController scrollController, ScrollDataItem dataItem)
	{
		m_ScrollController = scrollController;
		m_IsVertical = scrollController.m_IsVertical;
		m_ScrollDataItem = dataItem;
		m_ItemId = dataItem.m_ItemId;
		m_Item = dataItem.m_ToBeDisplayed;
		if (m_Item != null)
		{
			m_Item.transform.parent = transform;
			m_Item.transform.localPosition = Vector3.zero;
			m_Item.SetActive(true);
		}
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		m_TouchState = TouchStates.TouchBegin;
		m_TouchSubState = TouchSubStates.TouchDown;
		m_ScreenPoint = m_AssignedCamera.WorldToScreenPoint(transform.position);
		m_OffSet = transform.position - m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, m_ScreenPoint.z));
		m_CurrentTouchedPosition = m_LastTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		NotifyObservers();
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		if (Vector3.Distance(m_CurrentTouchedPosition, m_LastTouchedPosition) > m_TapTolerance)
		{
			m_TouchState = TouchStates.TouchMove;
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0f));
		if (m_ScrollController == null || !m_ScrollController.IsItemControllerMoved)
		{
			CheckEndTapAction(evt);
		}
		m_TouchState = TouchStates.TouchEnd;
		NotifyObservers();
		ResetTouchStates();
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// A touch that ends, not cancelled, where it began (within the tap tolerance), and that dragged nothing, is a tap.
	/// </summary>
	protected void CheckEndTapAction(TouchEvent evt)
	{
		m_IsTapped = m_TouchSubState == TouchSubStates.TouchDown
			&& m_TouchableComponent.m_TouchComponentState != TouchableComponent.TouchableComponentState.TouchCancelled
			&& Vector3.Distance(m_CurrentTouchedPosition, m_LastTouchedPosition) <= m_TapTolerance;
	}

	protected void ResetTouchStates()
	{
		m_TouchState = TouchStates.NoTouch;
		m_TouchSubState = TouchSubStates.NotTouching;
		m_IsTapped = false;
	}
	#endregion
}
