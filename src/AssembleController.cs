/*
 * Lets the player bring a cake's top layer from its separated anchor onto its assembled anchor,
 * either by a vertical swipe or by a drag. A BakingTouchableObject reports touches to OnNotify,
 * which routes them to the touch handlers while the component is enabled. A valid gesture sets
 * m_IsAssembling, notifies observers with ASSEMBLING and tweens the layer with iTween. On
 * completion the layer's input is disabled, ASSEMBLED is sent and a sound plays. Reset restores
 * the separated position and the flags, and it restarts the hint.
 */
using UnityEngine;
using System.Collections;

///<summary>
///Controls one of the part of the cake that can be assembled.
///</summary>
public class AssembleController : SubjectObserver
{
	// eAssemblingEvent //
	public enum eAssemblingEvent
	{
		ASSEMBLING,
		ASSEMBLED
	};
	
	// eMoveDirection //
	protected enum eMoveDirection
	{
		UP,
		DOWN
	};
	
	// eMoveType //
	protected enum eMoveType
	{
		DRAG,
		SWIPE
	};

	// Constants //
	protected const float MOVE_DISTANCE_THRESHOLD = 10.0f;
	/// <summary>
	/// iTween reads "speed" as units per second, so the tween takes longer over a longer distance.
	/// </summary>
	protected const float MOVEMENT_SPEED = 200.0f;
	
	/// <summary>
	/// iTween calls these by name on the oncompletetarget and onupdatetarget, so they must match
	/// the method names OnAssemblingCompleted and OnAssemblingUpdate exactly.
	/// </summary>
	private const string ON_ASSEMBLING_COMPLETE_CALLBACK = "OnAssemblingCompleted";
	private const string ON_ASSEMBLING_UPDATE_CALLBACK = "OnAssemblingUpdate";
	
	private const float INACTIVITY_HINT_DEPTH_OFFSET = -1.0f;
	
	// Editor Variables //
	[SerializeField] protected GameObject m_TopLayer = null;
	[SerializeField] protected GameObject m_TopLayerSeparatedAnchor = null;
	[SerializeField] protected GameObject m_TopLayerAssembledAnchor = null;
	
	[SerializeField] protected BakingTouchableObject m_TouchableObject = null;
	[SerializeField] protected HintAnimation m_HintAnimation = null;
	
	[SerializeField] protected AudioClip m_AssemblingCompleteSFX = null;
	
	/// <summary>
	/// This is the distance from the assembled anchor's y at which a drag snaps into place and
	/// completes.
	/// </summary>
	[SerializeField] protected float m_DragSnapThreshold = 0.0f;
	[SerializeField] protected eMoveDirection m_MoveDirection = eMoveDirection.DOWN;
	[SerializeField] protected eMoveType m_MoveType = eMoveType.SWIPE;
	
	[SerializeField] private string m_AssemblingType = string.Empty;
	[SerializeField] private bool m_StartHintOnEnable = true;

	// Properties //
	public GameObject AssembledAnchor
	{
		get { return m_TopLayerAssembledAnchor; }
	}
	
	public string AssemblingType
	{
		get { return m_AssemblingType; }
	}

	// Protected Variables //
	protected Vector3 m_LastTouchedPosition;
	protected bool m_IsAssembled;
	protected bool m_IsAssembling;
	
	float m_MinDessertPartExtents = 0.0f;
	Vector3 m_DessertPartExtents;
	
	//MonoBehaviour
	protected virtual void Awake()
	{
		StopHintAnimation();
	}
	
	protected override void Start()
	{
		base.Start();

		// Setup touchable object
		m_DessertPartExtents = gameObject.GetComponent<Collider>().bounds.size / 2.0f;
		m_MinDessertPartExtents = Mathf.Min(Mathf.Min(m_DessertPartExtents.x, m_DessertPartExtents.y), m_DessertPartExtents.z);
		
		// Prefers the assigned component, then one already on the object, and otherwise adds one,
		// so there is a touch source to observe.
		m_TouchableObject = m_TouchableObject ?? gameObject.GetComponent<BakingTouchableObject>() ?? gameObject.AddComponent<BakingTouchableObject>();
		
		if(m_TouchableObject != null)
		{
			m_TouchableObject.RegisterObserver(this);
		}
	}
	
	public virtual void Reset()
	{
		m_TopLayer.transform.position = m_TopLayerSeparatedAnchor.transform.position;
		
		m_IsAssembled = false;
		m_IsAssembling = false;
		
		// Re-enables the top layer's touch script and box collider, which completion had disabled.
		SetTopLayerActive(true);

		if(!m_IsAssembled && !m_IsAssembling)
		{
			StartHintAnimation();
		}
	}
	
	protected virtual void OnEnable()
	{
		if(!m_IsAssembled && !m_IsAssembling && m_StartHintOnEnable)
		{
			StartHintAnimation();
		}
	}
	
	protected virtual void OnDisable()
	{
		StopHintAnimation();
	}

	//IPointerObserver
	public override void OnNotify(ISubject subject, object args)
	{
		// The step view keeps controllers disabled until its display completes and again after
		// every part is assembled. While disabled, touches are ignored, but the base still gets
		// the notification.
		if(enabled)
		{
			BakingTouchableObject touchableObject = subject as BakingTouchableObject;
	
			if(touchableObject != null)
			{
				// Touch notifications are expected to carry a TouchableComponentState; any other
				// payload makes this cast throw.
				TouchableComponent.TouchableComponentState state = (TouchableComponent.TouchableComponentState) args;
				
				Vector3 touchedPoint = touchableObject.LastTouchWorldPosition;
					
				switch(state)
				{
					case TouchableComponent.TouchableComponentState.TouchBegan:
						OnTouchBegan(touchedPoint);
						break;
					case TouchableComponent.TouchableComponentState.TouchEnded:
						OnTouchEnded(touchedPoint);
						break;
					case TouchableComponent.TouchableComponentState.TouchMoved:
						OnTouchMoved(touchedPoint);
						break;
				}
			}
		}
		
		base.OnNotify(subject, args);
	}
	
	//AssembleController
	///<summary>
	///Starts the animation telling the player what to do.
	///</summary>
	public virtual void StartHintAnimation()
	{
		if(m_HintAnimation != null)
		{
			m_HintAnimation.StartAnimation();
		}
	}
	
	protected virtual void StartAssembling()
	{
		// Observers hear ASSEMBLING before the tween starts; the step view uses it to hide its
		// hint.
		NotifyObservers(eAssemblingEvent.ASSEMBLING);
		
		Hashtable args = new Hashtable();
		args.Add("position", m_TopLayerAssembledAnchor.transform.position);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		args.Add("speed", MOVEMENT_SPEED);
		args.Add("oncomplete", ON_ASSEMBLING_COMPLETE_CALLBACK);
		args.Add("oncompletetarget", gameObject);
		args.Add("onupdate", ON_ASSEMBLING_UPDATE_CALLBACK);
		args.Add("onupdatetarget", gameObject);
		
		// The tween moves the top layer to the assembled anchor and then calls
		// OnAssemblingCompleted on this object.
		iTween.MoveTo(m_TopLayer, args);
	}
	
	protected virtual void OnAssemblingCompleted()
	{
		m_IsAssembled = true;
		
		// Turns off the top layer's input so that a finished part cannot be touched again.
		SetTopLayerActive(false);
		NotifyObservers(eAssemblingEvent.ASSEMBLED);
		StopHintAnimation();
		
		// The sound is skipped while the same clip is still playing, so parts that finish together
		// do not stack the effect.
		if(m_AssemblingCompleteSFX != null && !AudioManager.Instance.IsSFXPlaying(m_AssemblingCompleteSFX))
		{
			AudioManager.Instance.PlaySFX(m_AssemblingCompleteSFX);
		}
	}
	
	protected virtual void OnAssemblingUpdate()
	{
		
	}
	
	protected virtual void OnTouchBegan(Vector3 position)
	{		
		if(!m_IsAssembling)
		{
			// The start point is recorded only while idle, so touches during a tween do not move
			// it.
			m_LastTouchedPosition = position;
		}
	}
	
	protected virtual void OnTouchEnded(Vector3 position)
	{
		if(m_MoveType == eMoveType.SWIPE && !m_IsAssembling)
		{
			// Vector2.Distance drops z, so only the x-y movement counts.
			float touchDistanceMoved = Vector2.Distance(m_LastTouchedPosition, position);
			bool surpassedMinimalDistance = (touchDistanceMoved > m_MinDessertPartExtents + MOVE_DISTANCE_THRESHOLD);
			
			if(surpassedMinimalDistance)
			{
				Vector2 swipeMove = position - m_LastTouchedPosition;
				Vector2 swipeMoveNormal = swipeMove.normalized;
				// For example, a swipe from (0, 10) to (3, -10) moves by (3, -20), whose normal
				// has y ≈ -0.99; that matches DOWN, and since |y| > |x| the swipe is vertical. Its
				// length, 20.2, is over 1 + 10, so assembling starts.
				bool rightDirection = (swipeMoveNormal.y > 0 && m_MoveDirection == eMoveDirection.UP) || (swipeMoveNormal.y < 0 && m_MoveDirection == eMoveDirection.DOWN);
				bool verticalSwipe = Mathf.Abs(swipeMoveNormal.y) > Mathf.Abs(swipeMoveNormal.x);
				
				if(rightDirection && verticalSwipe)
				{
					m_IsAssembling = true;
					
					StartAssembling();
				}
			}
		}
	}
	
	protected virtual void OnTouchMoved(Vector3 position)
	{
		// Only drag mode uses this path, and once the part is assembled further moves are ignored
		// until Reset.
		if(m_MoveType == eMoveType.DRAG && !m_IsAssembled)
		{			
			// The first move of a drag sends ASSEMBLING and starts the tween as well.
			if(!m_IsAssembling)
			{
				m_IsAssembling = true;
				StartAssembling();
			}
			
			float assembledYPosition = m_TopLayerAssembledAnchor.transform.position.y;
			// For example, with DOWN, an assembled y of 0 and a snap threshold of 0.5, a touch at
			// y = 0.4 is at or below 0.5, so the part snaps to 0 and completes.
			bool movedTooFar = (m_MoveDirection == eMoveDirection.DOWN && position.y <= assembledYPosition + m_DragSnapThreshold)
				|| (m_MoveDirection == eMoveDirection.UP && position.y >= assembledYPosition - m_DragSnapThreshold);
			
			if(movedTooFar)
			{				
				SetPositionY(assembledYPosition);
				OnAssemblingCompleted();
			}
			else
			{
				float separatedYPosition = m_TopLayerSeparatedAnchor.transform.position.y;
				// A touch beyond the separated anchor (above it for DOWN) leaves the position
				// unchanged, but OnAssemblingUpdate still runs.
				bool movedTooShort = (m_MoveDirection == eMoveDirection.DOWN && position.y > separatedYPosition)
					|| (m_MoveDirection == eMoveDirection.UP && position.y < separatedYPosition);

				if(!movedTooShort)
				{
					SetPositionY(position.y);
				}
				OnAssemblingUpdate();
			}
		}
	}
	
	/// <summary>
	/// Only the y of this object's own transform changes; x and z are kept.
	/// </summary>
	protected virtual void SetPositionY(float y)
	{
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
	}
	
	protected virtual void StopHintAnimation()
	{
		if(m_HintAnimation != null)
		{
			m_HintAnimation.StopAnimation();
		}
	}
	
	protected virtual void SetTopLayerActive(bool isActive)
	{		
		// The touch script and the box collider are each optional and are skipped when missing.
		BakingTouchableObject script = m_TopLayer.GetComponent<BakingTouchableObject>();
		if(script != null)
		{
			script.enabled = isActive;
		}
		
		BoxCollider boxCollider = m_TopLayer.GetComponent<BoxCollider>();
		if(boxCollider != null)
		{
			boxCollider.enabled = isActive;
		}
	}
}
