/*
 * Makes an item that follows touch drags and reports its drag state to observers in a dictionary
 * under the "State" key. A touch begin records the world start point. A move beyond a distance
 * threshold reparents the object to the current view. From then on, each move places it at a fixed
 * depth, aims it toward its closest lace's curve, half-fades it and sends DRAGGING. The touch end
 * sends IDLE. The enabled flag gates dragging and also sets whether the touch handler swallows
 * touches.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ThreadableObject : Subject, ITouchable
{
	public enum eThreadableObjectState
	{
		IDLE, DRAGGING
	}
	
	/// <summary>
	/// Dragged objects sit at this z; the threshold is the world distance from the touch start that
	/// a move must exceed before a drag begins.
	/// </summary>
	protected const float DRAG_Z_DEPTH = -20.0f;
	protected const float DRAG_DISTANCE_THRESHOLD = 20.0f;
	
	protected const float DEFAULT_OPACITY = 1.0f;
	protected const float OPACITY_ON_MOVE = 0.5f;
	
	[SerializeField] protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	[SerializeField] protected string m_ItemId;
	[SerializeField] protected AudioClip m_OnTouchBeganSFX;
	[SerializeField] protected AudioClip m_OnTouchEndedSFX;
    [SerializeField] private float m_OnDragScaleMultiplier = 1;
	
	protected ThreadingLace m_ClosestThreadingLace;
	protected TouchableComponent m_TouchComponent;
	protected eThreadableObjectState m_CurrentState;
	
	protected List<Renderer> m_Sprites = new List<Renderer>();
	
	protected Vector3 m_InitialTouchPosition = Vector3.zero;
	
	protected bool m_IsDragged = false;
	protected bool m_IsEnabled;
	protected bool m_IsSliding = false;
	protected bool m_SlideInitiated = false;
	
	/// <summary>
	/// True until the controller first places the object in a lace; while it is true, touch sounds
	/// are not played.
	/// </summary>
	protected bool m_IsNewThreadableObject = true;
	
	#region Cloning variables
	/// <summary>
	/// -1 means no position on a lace yet.
	/// </summary>
	protected float m_CurrentRatioOnThreadingLace = -1f;
	protected float m_GoalRatioOnThreadingLace = -1f;

	protected float m_Speed = 0.5f;
	#endregion
	
	#region Properties
	public string ItemId 										{ get { return m_ItemId; } }
	public ThreadingLace ClosestThreadingLace 					{ set { m_ClosestThreadingLace = value; } }
	public eThreadableObjectState State 						{ get { return m_CurrentState; } }
	public bool SlideInitiated 									{ get { return m_SlideInitiated; } set { m_SlideInitiated = value; } }
	public bool IsSliding 										{ get { return m_IsSliding; } set { m_IsSliding = value;} }
	public bool IsNewThreadableObject 							{ get { return m_IsNewThreadableObject; } 
																  set { m_IsNewThreadableObject = value; } }
	public float CurrentRatioOnThreadingLace 					{ get { return m_CurrentRatioOnThreadingLace; } 
																  set { m_CurrentRatioOnThreadingLace = value; } }
	public float GoalRatioOnThreadingLace 						{ get { return m_GoalRatioOnThreadingLace; } 
																  set { m_GoalRatioOnThreadingLace = value; } }
	/// <summary>
	/// Read in world space from whatever Collider the object has.
	/// </summary>
	public Bounds Bounds 										{ get { return GetComponent<Collider>().bounds; } }
	public float Speed 											{ get { return m_Speed; } set { m_Speed = value; } }
	public bool IsEnabled
	{
		get { return m_IsEnabled; }
		set
		{
			// Also updates swallowsTouches once a touch component exists; Start applies the stored
			// value when it creates the component.
			m_IsEnabled = value;
			
			if(m_TouchComponent != null)
				m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
		}
	}
	#endregion
	
	#region Unity Functions
	protected virtual void Awake()
	{
		RefreshSprites();	
	}
	
	protected virtual void Start()
	{	
		m_TouchComponent = new TouchableComponent(this, true);
		m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchComponent.getTouchHandler().m_swallowsTouches = m_IsEnabled;
        
		SetOpacity(DEFAULT_OPACITY);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
        UnregisterTouchableComponent();
		
		m_Sprites = null;
	}
	#endregion
	
	#region Public - Virtual Functions
	public virtual void Clone(ref ThreadableObject newThreadableObject)
	{
		// Copies only the enabled state; the ratio and speed fields are not copied here.
		newThreadableObject.IsEnabled = IsEnabled;
	}
	
	public void RefreshSprites()
	{
		m_Sprites.Clear();
		// Passing true includes renderers on inactive children.
		Renderer[] sprites = GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer itemSprite in sprites)
		{
			m_Sprites.Add(itemSprite);
		}
	}
	
	public virtual void SetThreadableObjectColor(Color color)
	{
		GetComponent<Renderer>().material.color = color;
	}
	
	public virtual void DisableTouchableComponent()
	{
		UnregisterTouchableComponent();
	}
	#endregion
	
	#region Virtual - Touch Methods
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		// A disabled object still claims the touch by returning true, and only refreshes its
		// renderer list.
		if(m_IsEnabled)
		{
			m_IsDragged = false;
			
			m_InitialTouchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
			
			if(!m_IsNewThreadableObject)
				AudioManager.Instance.PlaySFX(m_OnTouchBeganSFX);
		}
		else
		{
			RefreshSprites();
		}
		
		return true;
	}
	
	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if(m_IsEnabled)
		{	
			if(!m_IsDragged)
				OnItemFirstDrag(evt);
			
			if(m_IsDragged)
				OnItemDragged(evt);
		}
	}
	
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		// Acts only when the touch component reports an ended touch. The final position is applied
		// only if a drag had started. IDLE is sent even when disabled, though the controller
		// ignores updates from disabled objects.
		if(m_TouchComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchEnded)
		{
			bool wasDragged = m_IsDragged;
			m_IsDragged = false;
			
			if(m_IsEnabled && wasDragged)
				SetPosition(evt);

			if(!m_IsNewThreadableObject)
				AudioManager.Instance.PlaySFX(m_OnTouchEndedSFX);
			
			SetOpacity(DEFAULT_OPACITY);
			
			m_CurrentState = eThreadableObjectState.IDLE;
			
			Dictionary<string, object> objectUpdated = new Dictionary<string, object>();
			objectUpdated.Add("State", m_CurrentState);
			
			NotifyObservers(objectUpdated);
		}
	}
	#endregion
	
	#region Virtual Methods
	public virtual void SetPerpendicularToTangent(Vector3 tangent)
	{
		// Rotate the object perpendicular to the given tangent
		Vector3 vLeft = new Vector3(-tangent.y, tangent.x, 0f);
		// (-y, x) turns the tangent 90 degrees counterclockwise; for example, tangent (1, 0) makes
		// up (0, 1), so the object stands across the curve.
		transform.up = vLeft;
	}
	
	protected virtual void SetPosition(TouchEvent evt)
	{
		// Set position
		Vector3 wp = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
		
		transform.position = new Vector3(wp.x, wp.y, DRAG_Z_DEPTH);
	}
	
	protected virtual void SetRotation(TouchEvent evt)
	{
		// Touch position in world space
		Vector3 wp = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));

		if(m_ClosestThreadingLace != null)
		{	
			Vector3 closestPoint = (Vector3)m_ClosestThreadingLace.ThreadPath.Bezier.ClosestPointOnBezier(wp);
			
			// Direction towards the closest point on the curve
			Vector3 tangent = (closestPoint - wp).normalized;
	        // Zeroing z keeps the rotation in the 2D plane, with the up axis pointing from the
	        // touch toward the nearest curve point; with no known lace the rotation is left
	        // unchanged.
	        tangent.z = 0;

	        transform.up = tangent;
		}
	}
	
	protected virtual void SetOpacity(float opacity)
	{
		// A disabled object keeps its current opacity; only renderers with a _Color property
		// change, and their rgb is kept.
		if(!m_IsEnabled)
			return;
		
		foreach(Renderer sprite in m_Sprites)
		{
			if(sprite != null && sprite.material != null && sprite.material.HasProperty("_Color"))
			{
				sprite.material.SetColor("_Color",
					new Color(sprite.material.color.r, sprite.material.color.g, sprite.material.color.b, opacity));
			}
		}	
	}
	
	protected virtual void OnItemDragged(TouchEvent evt)
	{
		// The renderer list is rebuilt on every drag move before fading.
		RefreshSprites();
		
		SetPosition(evt);
		SetRotation(evt);
		SetOpacity(OPACITY_ON_MOVE);
				
		m_CurrentState = eThreadableObjectState.DRAGGING;
		
		Dictionary<string, object> objectUpdated = new Dictionary<string, object>();
		objectUpdated.Add("State", m_CurrentState);
		
		NotifyObservers(objectUpdated);
	}
	
	protected virtual void OnItemFirstDrag(TouchEvent evt)
	{
		Vector3 wp = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));

		Vector3 distance = wp - m_InitialTouchPosition;

        // The drag scale is applied on every move until the threshold is passed; for example, a
        // move 15 units from the start rescales but does not start the drag, while 25 units does.
        transform.localScale = Vector3.one * m_OnDragScaleMultiplier;
		
		if(distance.magnitude > DRAG_DISTANCE_THRESHOLD)
		{
			// Moves the object under the current view's transform when there is one.
			if(FlowManager.Instance.CurrentView != null)
				transform.parent = FlowManager.Instance.CurrentView.transform;
			
			m_IsDragged = true;
		}
	}
	#endregion
	
	#region Private Methods
	private void UnregisterTouchableComponent()
	{
		// Clearing the reference lets DisableTouchableComponent followed by OnDestroy unregister
		// only once.
		if(m_TouchComponent != null)
		{
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent = null;
		}
	}
	#endregion
}
