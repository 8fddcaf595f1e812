/*
 * Drives one draggable item through a dip. The player drags it into the bowl's zone, then it
 * animates to the bowl, down to the content's bottom, back up, and finally back to where the drag
 * began. UpdateToNextState holds the order NONE, IDLE, DRAGGED, MOVE_TO_CONTAINER_ANCHOR, DIP_IN,
 * DIP_OUT, MOVE_TO_DROP_ANCHOR and back to IDLE. OnStateChanged starts the matching animation, and
 * each animation's completion callback advances the state again. Touch events arrive through
 * OnNotify from the observed touchable object, and observers are told of progress with
 * eDippingEvent values. Init must give it a bowl before the sequence runs.
 */
using PELNELOR;
using UnityEngine;

/// <summary>
/// Base class to manage asset dipping state within view.
/// </summary>
public class DippingController : SubjectObserver
{
	public enum eDippingEvent
	{
		DRAG_BEGAN,
		DRAG_RELEASE_OUTSIDE_TARGET_ZONE,
		DRAG_SUCCESSFUL,
		BACK_TO_IDLE,
		SEQUENCE_FINISHED,
		DIP_COMPLETED,
		DIP_SEQUENCE_COMPLETED,
		READY_TO_FINISH
	}

	public enum eDippingState
	{
		NONE,
		IDLE,
		DRAGGED,
		MOVE_TO_DROP_ANCHOR,
		MOVE_TO_CONTAINER_ANCHOR,
		DIP_IN,
		DIP_OUT,
		EXIT
	}

#region CONSTANTS

	/// <summary>
	/// Added to z when a touch begins, so the item sits at a different depth while dragged. DipIn
	/// and OnDipOutCompleted later reset that depth.
	/// </summary>
	public const float INGREDIENT_POSITIONER_DEPTH_OFFSET = -20;
	/// <summary>
	/// Fallback drop radius, measured on x and y only. It is used when the bowl has no dragging
	/// zone.
	/// </summary>
	public const float TARGET_RADIUS = 200;

	protected const float ANIMATION_TIME = 0.3f;
	protected const float ANIMATION_SPEED = 300;
	protected const string DIPPING_SHADER_NAME = "TelraTia/Dipping Clip Height";
	protected const string SPRITE_DEFAULT_SHADER = "AlriLix/UnlitBlendColor";

#endregion

	public BakingTouchableObject m_TouchableObject;
	public Vector3 m_DippingAngle = Vector3.zero;
	public bool m_CenterAssetInBowl;
	public bool m_IsMultiComponent;
	public AudioClip m_DippedSFX;
	public AudioClip m_SequenceEndedSFX;
	public HintAnimation m_Hint;

	[SerializeField]
	protected float m_AnimationTime = ANIMATION_TIME;
	[SerializeField]
	protected float m_AnimationSpeed = ANIMATION_SPEED;

	/// <summary>
	/// m_InitialPosition and m_InitialAngles hold the pose captured at touch start, which is where
	/// the item returns. m_TargetPosition is reused: first the point over the bowl, then the
	/// content bottom during DIP_IN, then the bowl anchor during DIP_OUT.
	/// </summary>
	protected Transform m_BowlAnchor;
	protected Vector3 m_InitialPosition;
	protected Vector3 m_InitialAngles;
	protected Vector3 m_TargetPosition;	
	protected Bowl m_Bowl;
	protected InterpolationAnimation m_CurrentAnimation;
	/// <summary>
	/// When nextState is omitted, UpdateToNextState leaves a null state unchanged. The state starts
	/// at NONE.
	/// </summary>
	protected System.Nullable<eDippingState> m_CurrentState = eDippingState.NONE;
	protected Transform m_ObjectTransform;

#region PROPERTIES

	/// <summary>
	/// Determines if the controller's behavior is active or inactive.
	/// </summary>
	public bool IsActive
	{
		get
		{
			// Without a touchable object, the controller always reports itself inactive.
			return (m_TouchableObject != null) ? m_TouchableObject.IsActive : false;
		}

		// The setter also starts or stops the hint animation, so every state change that toggles
		// input toggles the hint as well.
		set 
		{
			if (m_Hint != null)
			{
				if (value)
				{
					m_Hint.StartAnimation();
				}
				else
				{
					m_Hint.StopAnimation();
				}
			}

			if (m_TouchableObject != null)
			{
				m_TouchableObject.IsActive = value;
			}
		}
	}

	public BakingTouchableObject TouchableObject
	{
		get {return m_TouchableObject;}
	}

	public System.Nullable<eDippingState> CurrentState
	{ 
		get {return m_CurrentState;}
	}

    public Vector3 InitialPosition
    {
        // Only x and y are taken from the value, and the object's current depth is kept. For
        // example, (10, 20, 0) with the object at z -5 becomes (10, 20, -5).
        set { 
            m_InitialPosition = value;
            if( m_ObjectTransform != null)
            {
                m_InitialPosition.z = m_ObjectTransform.position.z;
            }
        }
    }
#endregion

	/// <summary>
	/// Registering as an observer is what routes touch events into OnNotify. Without a touchable
	/// object, the controller animates its own transform instead.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_TouchableObject == null)
		{
			m_TouchableObject = GetComponentInChildren<BakingTouchableObject>();
		}

		if (m_TouchableObject != null)
		{
			m_TouchableObject.RegisterObserver(this);
			m_ObjectTransform = m_TouchableObject.transform;
		}
        else
        {
            m_ObjectTransform = transform;
        }
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Bowl = null;
		m_CurrentAnimation = null;
		m_BowlAnchor = null;
		m_TouchableObject = null;
        m_ObjectTransform = null;
		m_Hint = null;
	}

	/// <summary>
	/// Initialise this controller to work with the specified bowl.
	/// </summary>
	/// <param name="bowl">Bowl.</param>
	public virtual void Init(Bowl bowl)
	{
		// The state is forced to NONE and then advanced to IDLE, which enables input and starts
		// the hint.
		m_Bowl = bowl;
		m_BowlAnchor = bowl.m_AddIngredientAnchor;
        m_CurrentState = eDippingState.NONE;
        UpdateToNextState();
	}

	/// <summary>
	/// Call to do any final actions before the view is exited.
	/// </summary>
	public virtual void OnStepChange()
	{		
		// A live drag has its touches cancelled, and a move toward the bowl has its animation
		// stopped. Both drop to NONE. NONE and IDLE only disable input. Dip and return states are
		// left running, so IsReadyToExit stays false until they finish.
		switch (m_CurrentState)
        {
		case eDippingState.DRAGGED:
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
			m_CurrentState = eDippingState.NONE;
			break;
		case eDippingState.MOVE_TO_CONTAINER_ANCHOR:
			m_CurrentState = eDippingState.NONE;
			StopInterpolationAnimation();
			break;
		case eDippingState.NONE:
		case eDippingState.IDLE:
			if (m_TouchableObject != null)
			{
				m_TouchableObject.IsActive = false;
			}
			break;
		}
	}

	/// <summary>
	/// Tell the caller if this controller is ready for the view to exit.
	/// </summary>
	/// <returns><c>true</c>, if member is ready to exit, <c>false</c> otherwise.</returns>
	public virtual bool IsReadyToExit()
	{
		return (m_CurrentState == eDippingState.IDLE || m_CurrentState == eDippingState.NONE);
	}

	public virtual void Reset()
	{
	}

	/// <summary>
	/// Called when an event notification is received from an observed subject.
	/// </summary>
	/// <param name="subject">Subject.</param>
	/// <param name="args">Arguments.</param>
	public override void OnNotify(ISubject subject, object args)
	{
		// A disabled component ignores notifications entirely, including the base handling.
		if (enabled)
		{
			base.OnNotify(subject, args);

			if (subject is BakingTouchableObject && args is TouchableComponent.TouchableComponentState)
			{
				switch ((TouchableComponent.TouchableComponentState)args)
				{
				case TouchableComponent.TouchableComponentState.TouchBegan:
					OnValidTouchBegan();
					break;
				case TouchableComponent.TouchableComponentState.TouchMoved:
					OnMoved();
					break;
				case TouchableComponent.TouchableComponentState.TouchEnded:
					OnTouchEnd();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Callback to be executed after last touch event.
	/// </summary>
	protected virtual void OnMoved()
	{
		// Entering the zone while dragging completes the drop at once. The state then leaves
		// DRAGGED, so a later TouchEnded is ignored by OnTouchEnd.
		if (IsInDraggingZone())
		{
			if (m_CurrentState == eDippingState.DRAGGED)
			{
				OnDraggedInsideZone();
				SingletonComponent<TouchManager>.Instance.CancelAllTouches();
			}
		}
	}

	/// <summary>
	/// Callback to be executed after last touch event.
	/// </summary>
	protected virtual void OnTouchEnd()
	{
		if (m_CurrentState == eDippingState.DRAGGED)
		{
			if (IsInDraggingZone())
			{
				OnDraggedInsideZone();
			}
			else
			{
				OnDraggedOutsideZone();
			}
		}
	}

	/// <summary>
	/// Stops the current interpolation animation.
	/// </summary>
	protected virtual void StopInterpolationAnimation()
	{
		if (m_CurrentAnimation != null)
		{
			// The delegate is cleared before stopping, so the stopped animation cannot call back
			// and advance the state.
			m_CurrentAnimation.m_InterpolationCompleteDelegate = null;
			m_CurrentAnimation.StopAnimation(true);
			m_CurrentAnimation = null;
		}
	}

	/// <summary>
	/// Updates to next state.
	/// </summary>
	/// <param name="nextState">Next state.</param>
	protected virtual void UpdateToNextState(System.Nullable<eDippingState> nextState = null)
	{
		// An explicit nextState always wins. Otherwise the state advances by the table below,
		// while EXIT and a null state stay as they are.
		System.Nullable<eDippingState> previousState = m_CurrentState;

		if (nextState != null)
		{
			m_CurrentState = nextState;
		}
		else if (m_CurrentState != null)
		{
			switch (m_CurrentState)
			{
			case eDippingState.NONE:
				m_CurrentState = eDippingState.IDLE;
				break;
			case eDippingState.IDLE:
				m_CurrentState = eDippingState.DRAGGED;
				break;
			case eDippingState.DRAGGED:
				m_CurrentState = eDippingState.MOVE_TO_CONTAINER_ANCHOR;
				break;
			case eDippingState.MOVE_TO_CONTAINER_ANCHOR:
				m_CurrentState = eDippingState.DIP_IN;
				break;
			case eDippingState.DIP_IN:
				m_CurrentState = eDippingState.DIP_OUT;
				break;
			case eDippingState.DIP_OUT:
				m_CurrentState = eDippingState.MOVE_TO_DROP_ANCHOR;
				break;
			case eDippingState.MOVE_TO_DROP_ANCHOR:
				m_CurrentState = eDippingState.IDLE;
				break;
			}
		}

		// Re-entering the same state triggers no side effects.
		if (previousState != m_CurrentState)
		{
			OnStateChanged(previousState);
		}

	}

	/// <summary>
	/// Called when the dipping state is changed.
	/// </summary>
	/// <param name="previousState">Previous state.</param>
	protected virtual void OnStateChanged(System.Nullable<eDippingState> previousState)
	{
		// NONE, IDLE and DRAGGED only toggle input and the hint. The moving states each start an
		// animation whose callback continues the sequence.
		switch (m_CurrentState)
		{
		case eDippingState.NONE:
			IsActive = false;
			break;
		case eDippingState.IDLE:
			IsActive = true;
			break;
		case eDippingState.DRAGGED:
			IsActive = false;
			break;
		case eDippingState.MOVE_TO_CONTAINER_ANCHOR:
			MoveToContainerAnchor();
			break;
		case eDippingState.MOVE_TO_DROP_ANCHOR:
			MoveToDropAnchor();
			break;
		case eDippingState.DIP_IN:
			DipIn();
			break;
		case eDippingState.DIP_OUT:
			DipOut();
			break;
		case eDippingState.EXIT:
			OnAnimationSequenceCompleted();
			break;
		}
	}

	/// <summary>
	/// Callback to be executed after draggin asset inside target.
	/// </summary>
	protected virtual void OnDraggedInsideZone()
	{
		NotifyObservers(eDippingEvent.DRAG_SUCCESSFUL);
		UpdateToNextState();
	}

	/// <summary>
	/// Callback to be executed after draggin asset outside target.
	/// </summary>
	protected virtual void OnDraggedOutsideZone()
	{
		NotifyObservers(eDippingEvent.DRAG_RELEASE_OUTSIDE_TARGET_ZONE);
		// A release outside the zone skips dipping and sends the item straight back to its start
		// pose.
		UpdateToNextState(eDippingState.MOVE_TO_DROP_ANCHOR);
	}

	/// <summary>
	/// Move the asset at the same position of the given container.
	/// </summary>
	protected virtual void MoveToContainerAnchor()
	{
		float distance = Vector3.Distance(m_ObjectTransform.position, m_TargetPosition);
		// Duration grows with distance. With the defaults, 450 units take 0.3 × 450 / 300 = 0.45
		// s, and zero distance gives zero duration.
		float animationTime = (m_AnimationTime * distance / m_AnimationSpeed);

		m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_ObjectTransform.gameObject, m_TargetPosition, 
			                                                          m_DippingAngle, m_ObjectTransform.localScale,
			                                                          animationTime, InterpolationAnimation.EaseInOutType.Quad, 
				                                                      OnMovedToContainerAnchor, true);
		// The target is a world position, so interpolation is set to non-local.
		m_CurrentAnimation._IsLocal = false;
		m_CurrentAnimation.StartAnimation();
	}

	/// <summary>
	/// Callback to be executed after asset has reached its container position.
	/// </summary>
	protected virtual void OnMovedToContainerAnchor(GameObject touchableObject)
	{
		UpdateToNextState();
	}

	/// <summary>
	/// Move the asset to its initial position, or going back to idle if dipped.
	/// </summary>
	protected virtual void MoveToDropAnchor()
	{
		float distance = Vector3.Distance(m_ObjectTransform.position, m_InitialPosition);
		float animationTime = (m_AnimationTime * distance / m_AnimationSpeed);

		m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_ObjectTransform.gameObject, m_InitialPosition, 
			                                                          m_InitialAngles, m_ObjectTransform.localScale, 
			                                                          animationTime, InterpolationAnimation.EaseInOutType.Quad,
			                                                          OnMovedToDropAnchor, true);
		m_CurrentAnimation._IsLocal = false;
		m_CurrentAnimation.StartAnimation();
	}

	/// <summary>
	/// Callback to be executed asset has reached its drop position.
	/// </summary>
	protected virtual void OnMovedToDropAnchor(GameObject movingObject)
	{
		// Snaps exactly to the start pose so interpolation leaves no leftover offset.
		m_ObjectTransform.position = m_InitialPosition;

        // RecipeItem must sit on this same object. A hiding item is set to NONE directly, so
        // OnStateChanged does not run.
        if (GetComponent<RecipeItem>().MarkedAsHiding)
        {
            m_CurrentState = eDippingState.NONE;
        }
		else if ((GetComponent<RecipeItem>() as IDippable).IsDipped())
		{
			OnDippingSequenceCompleted();
		}
		else
		{
			if (m_TouchableObject != null)
			{
				m_TouchableObject.IsActive = true;
			}

			NotifyObservers(eDippingEvent.BACK_TO_IDLE);

			// From MOVE_TO_DROP_ANCHOR this advances to IDLE, which re-enables input and the hint
			// so the player can try again.
			UpdateToNextState();

			InactivityManager.Instance.StartInactivityObject();
		}
	}

	/// <summary>
	/// Callback to be executed when the sequence completes.
	/// </summary>
	protected virtual void OnDippingSequenceCompleted()
	{
		// Input is disabled through NONE before observers hear that the sequence completed.
		UpdateToNextState(eDippingState.NONE);
		NotifyObservers(eDippingEvent.DIP_SEQUENCE_COMPLETED);

		if (null != m_SequenceEndedSFX)
		{
			AudioManager.Instance.PlaySFX(m_SequenceEndedSFX);
		}
	}

	/// <summary>
	/// Move the asset towards the bowls anchor.
	/// </summary>
	protected virtual void DipIn() 
	{
		// The item is moved to the bowl anchor's depth before it animates down to the content
		// bottom.
		m_ObjectTransform.position = new Vector3(m_ObjectTransform.position.x, m_ObjectTransform.position.y, m_BowlAnchor.transform.position.z);
		m_TargetPosition = m_Bowl.BowlContentController.GetBottomPosition();
		float distance = Vector3.Distance(m_ObjectTransform.position, m_TargetPosition);
		float animationTime = (m_AnimationTime * distance / m_AnimationSpeed);

		m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_ObjectTransform.gameObject, m_TargetPosition, 
			                                                          m_DippingAngle, m_ObjectTransform.localScale, animationTime, 
			                                                          InterpolationAnimation.EaseInOutType.Quad, OnDipInCompleted, true);
		m_CurrentAnimation._IsLocal = false;
		m_CurrentAnimation.StartAnimation();
	}

	/// <summary>
	/// Callback to be executed after the asset is placed into the bowl.
	/// </summary>
	protected virtual void OnDipInCompleted(GameObject dippedObject)
	{
		NotifyObservers(eDippingEvent.DIP_COMPLETED);
		UpdateToNextState();

        if (null != m_DippedSFX)
        {
            AudioManager.Instance.PlaySFX(m_DippedSFX);
        }
	}

	/// <summary>
	/// Move the asset back towards the initial position.
	/// </summary>
	protected virtual void DipOut() 
	{
		// Dipping out only returns to the bowl anchor. The trip back to the start pose is the
		// later MOVE_TO_DROP_ANCHOR step.
		m_TargetPosition = m_BowlAnchor.position;
		float distance = Vector3.Distance(m_ObjectTransform.position, m_TargetPosition);
		float animationTime = (m_AnimationTime * distance / m_AnimationSpeed);

		m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_ObjectTransform.gameObject, m_TargetPosition, 
			                                                          m_DippingAngle, m_ObjectTransform.localScale,
			                                                          animationTime, InterpolationAnimation.EaseInOutType.Quad, OnDipOutCompleted, true);
		m_CurrentAnimation._IsLocal = false;
		m_CurrentAnimation.StartAnimation();
	}

	/// <summary>
	/// Callback to be executed after asset is removed from the bowl.
	/// </summary>
	protected virtual void OnDipOutCompleted(GameObject dippedObject)
	{
		// Restores the depth the item had when the touch began.
		m_ObjectTransform.position = new Vector3(m_ObjectTransform.position.x, m_ObjectTransform.position.y, m_InitialPosition.z);
		UpdateToNextState();
	}

	/// <summary>
	/// Callback to be executed just after the last animation ends.
	/// </summary>
	protected virtual void OnAnimationSequenceFinished()
	{
		// A multi-component item animates back to its start pose over the fixed m_AnimationTime,
		// not a distance-based time, and then continues in OnTransitionEnded. Any other item goes
		// to NONE if hiding, or otherwise to EXIT.
		if (m_IsMultiComponent) 
		{
			m_ObjectTransform.position = new Vector3(m_ObjectTransform.position.x, m_ObjectTransform.position.y, m_InitialPosition.z);
			m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_ObjectTransform.gameObject, m_InitialPosition, 
				                                                          m_InitialAngles, m_ObjectTransform.localScale,
				                                                          m_AnimationTime, InterpolationAnimation.EaseInOutType.Quad, OnTransitionEnded, true);
			m_CurrentAnimation._IsLocal = false;
			m_CurrentAnimation.StartAnimation();
		}
		else
		{
            //Go back the idle or the exit.
            UpdateToNextState(GetComponent<RecipeItem>().MarkedAsHiding ? eDippingState.NONE : eDippingState.EXIT);
		}
	}

	protected virtual void OnTransitionEnded(GameObject transitionObject)
	{
        if (GetComponent<RecipeItem>().MarkedAsHiding)
        {
            UpdateToNextState(eDippingState.NONE);
        }
        else
        {
            // Advances by the table from whatever state is current.
            UpdateToNextState();
        }
	}

	/// <summary>
	/// Callback to be executed when the end of this last sequenceis reached.
	/// </summary>
	protected virtual void OnAnimationSequenceCompleted()
	{
		// Direct assignment skips OnStateChanged, so input and hint keep their current setting.
		m_CurrentState = eDippingState.NONE;
	}

	/// <summary>
	/// Invoked when a valid touch started.
	/// </summary>
	protected virtual void OnValidTouchBegan()	                                                
	{
		InactivityManager.Instance.StopAllInactivityObjects();

		// This captured pose is where the item returns after a dip or a failed drop.
		m_InitialPosition = m_ObjectTransform.position;
		m_InitialAngles = m_ObjectTransform.eulerAngles;

		m_ObjectTransform.position = new Vector3(m_ObjectTransform.position.x, m_ObjectTransform.position.y, m_InitialPosition.z + INGREDIENT_POSITIONER_DEPTH_OFFSET);

		if (m_BowlAnchor != null)
		{
			// The target takes the bowl anchor's x and y at the dragged depth. With
			// m_CenterAssetInBowl set, x is replaced by the current content's x.
			m_TargetPosition = new Vector3(m_BowlAnchor.position.x, m_BowlAnchor.position.y, m_ObjectTransform.position.z);
			if (m_CenterAssetInBowl)
			{
				m_TargetPosition.x = m_Bowl.BowlContentController.CurrentBowlContent.transform.position.x;
			}
		}

		if (m_Hint != null)
		{
			m_Hint.StopAnimation();
		}
					
		NotifyObservers(eDippingEvent.DRAG_BEGAN);
		// Advances IDLE to DRAGGED, whose state change sets IsActive to false.
		UpdateToNextState();
	}


	/// <summary>
	/// Determines whether if the asset is inside dragging zone.
	/// Check if the _position is inside giving bowl element.
	/// </summary>
	/// <returns><c>true</c> if is in dragging zone; otherwise, <c>false</c>.</returns>
	protected virtual bool IsInDraggingZone() 
	{
		// Only x and y take part in the zone test.
		var objectPosition2d = new Vector2(m_ObjectTransform.position.x, m_ObjectTransform.position.y);
		var targetPosition2d = new Vector2(m_TargetPosition.x, m_TargetPosition.y);

		if (m_Bowl != null)
        {
            if (m_Bowl.m_DraggingZone == null)
            {
                // For example, an item 150 units from the target counts as inside, while one 250
                // units away does not.
                return Vector2.Distance(objectPosition2d, targetPosition2d) <= TARGET_RADIUS;
            }
            else
            {
                // z is set to the zone's centre depth, so Bounds.Contains decides on x and y
                // alone.
                Vector3 position3d = new Vector3(objectPosition2d.x,
                                                 objectPosition2d.y,
                                                 m_Bowl.m_DraggingZone.bounds.center.z);
                return m_Bowl.m_DraggingZone.bounds.Contains(position3d);
            }
		}
		
		// Without a bowl, the item is never in the zone.
		return false;
	}
}
