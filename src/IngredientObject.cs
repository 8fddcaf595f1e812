/*
 * Drives a draggable ingredient through a nullable state machine that runs NONE, IDLE, DRAGGED,
 * then either MOVE_TO_CONTAINER_ANCHOR, ADD_INGREDIENTS and EXIT, or MOVE_BACK_TO_START_ANCHOR and
 * back to IDLE. Touch notifications from the touchable child arrive through OnNotify and move the
 * state forward, and each change runs its action in OnStateChanged. Moves toward the bowl use
 * InterpolationAnimation, and the return to the start position uses iTween. While the child
 * IngredientAnimation reports that pouring is in progress, Update transfers quantity each frame
 * into both the bowl and the recipe step. SetIngredientParameters and InitIngredient must supply
 * the bowl, step, anchor and recipe ingredient before the object is touched or updated.
 */
using UnityEngine;
using System.Collections;
using BakingParameters;
using BakingEnums;
using BakingDataManagement;

/// <summary>
/// Moves its touchable child, not its own transform, and reports progress to observers through the
/// eIngredientObjectEvent values.
/// </summary>
public class IngredientObject : RecipeItem 
{
    /// <summary>
    /// Invoked with this object once the sequence reaches EXIT.
    /// </summary>
    public delegate void OnAnimationSequenceOver(IngredientObject ingredientObj);
    public OnAnimationSequenceOver m_OnAnimationOver;

    /// <summary>
    /// If left unassigned, Start looks it up among the children. Its position is the one that is
    /// dragged, tested against the zone and animated.
    /// </summary>
    public BakingTouchableObject m_TouchableObject;
    /// <summary>
    /// When true, the target x is taken from the bowl's current content instead of from the anchor.
    /// </summary>
    public bool m_CenterAssetInBowl = false;
    /// <summary>
    /// When true, the object animates back to its recorded start position and angles after pouring,
    /// before it exits.
    /// </summary>
    public bool m_IsMultiComponent = false;
    public Vector3 m_AnchorRotation = new Vector3(0, 0, 0);                         // Rotation from the anchor point  
    public Vector3 m_AnchorPositionOffset = Vector3.zero;                           // Position offset from the anchor point  
    /// <summary>
    /// Travel time per ANIMATION_DISTANCE units when moving to the bowl, so 0.3 over 800 units
    /// gives 0.6 seconds. It is also the fixed duration of the multi-component return.
    /// </summary>
    public float m_AnimationTime = 0.3f;
    /// <summary>
    /// Runs only while the object is active and draggable.
    /// </summary>
    public HintAnimation m_HintAnimation;
    
    /// <summary>
    /// Order of the normal flow is set by the successor table in UpdateToNextState, not by these
    /// numeric values.
    /// </summary>
    public enum eIngredientObjectState
    {
        NONE = 0, 
        IDLE = 1,
        DRAGGED = 2,
        MOVE_BACK_TO_START_ANCHOR = 3,
        MOVE_TO_CONTAINER_ANCHOR = 4,
        ADD_INGREDIENTS = 5,
        EXIT = 6
    }
    
    /// <summary>
    /// Sent to observers through NotifyObservers at each point of the drag and pour sequence.
    /// </summary>
    public enum eIngredientObjectEvent
    {
        DRAG_BEGAN = 0,
        DRAG_RELEASE_OUTSIDE_TARGET_ZONE = 1,
        DRAG_SUCCESSFUL = 2,
        BACK_TO_IDLE = 3,
        SEQUENCE_FINISHED = 4,
        ADD_INGREDIENTS_START = 5,
        POUR_INGREDIENT_START = 6,
        POUR_INGREDIENT_PAUSED = 7,
        TAPPED = 8
    }
    
    // All these values are in seconds
    protected const float ADD_INGREDIENTS_ANIM_TIME = 0.9f;

    // Animation parameters (for defaults)
    protected const float ANIMATION_TIME = 0.3f;
    /// <summary>
    /// Reference distance used to scale m_AnimationTime by how far the object travels.
    /// </summary>
    protected const float ANIMATION_DISTANCE = 400;
    protected const float ANIMATION_DELTA_ANGLE = 360;

    /// <summary>
    /// Added to the start z while dragging and again after exit, so the object is drawn at a
    /// different depth.
    /// </summary>
    public const float INGREDIENT_POSITIONER_DEPTH_OFFSET = -20f;
    /// <summary>
    /// Passed to iTween as a speed, so the return time grows with the distance travelled.
    /// </summary>
    public const float MOVE_TO_START_VELOCITY = 700;
    /// <summary>
    /// Used only when the bowl has no dragging-zone collider, and compares x and y alone.
    /// </summary>
    public const float TARGET_RADIUS = 200f;

    /// <summary>
    /// Taken from the bowl in SetIngredientParameters. Its z becomes the object's z after arrival.
    /// </summary>
    protected Transform m_BowlAnchor;

    /// <summary>
    /// Recorded at each touch start, not in Start, so the return goes to where the latest drag
    /// began.
    /// </summary>
    protected Vector3 m_InitialIngredientPosition;
    protected Vector3 m_InitialIngredientAngles;
    /// <summary>
    /// Computed at touch start or in MoveToAnchorPosition, always keeping the touchable's current
    /// z.
    /// </summary>
    protected Vector3 m_TargetPosition;

    protected AddIngredientsRecipeStep m_RecipeStep;
    protected Bowl m_Bowl;
    protected string m_IngredientType;
    protected RecipeIngredient m_RecipeIngredient;

    protected InterpolationAnimation m_CurrentAnimation = null;
    /// <summary>
    /// True only between the add-animation started and ended callbacks. UpdateState transfers
    /// quantity only while it is set.
    /// </summary>
    protected bool m_IsAddingIngredients = false;
    /// <summary>
    /// When set, the pour also writes the ingredient into the live recipe through RecipeManager.
    /// </summary>
    protected bool m_IsDynamicIngredient = false;

    /// <summary>
    /// Nullable, and OnStepChange ignores a null state. No null value is assigned in this class.
    /// </summary>
    protected eIngredientObjectState? m_CurrentState = eIngredientObjectState.NONE;

    /// <summary>
    /// Time over which a non-UNIT ingredient's whole InitialQuantity would be poured at a constant
    /// rate.
    /// </summary>
    protected float m_CurrentAddIngredientDuration = ADD_INGREDIENTS_ANIM_TIME;
    
    protected IngredientAnimation m_IngredientAnimation;
    
    public string IngredientType
    {
        get
        {
            return m_IngredientType;
        }
    }
    
    public RecipeIngredient RecipeIngredient
    {
        get
        {
            return m_RecipeIngredient;
        }
        set
        {
            m_RecipeIngredient = value;
        }
    }

    /// <summary>
    /// Reads false without a touchable. Activating an object in NONE advances it to IDLE, whose
    /// handler sets IsActive to true again. That second call does not loop, because the state is
    /// already IDLE.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return m_TouchableObject != null ? m_TouchableObject.IsActive : false;
        }

        set
        {
            if (m_TouchableObject != null)
            {
                m_TouchableObject.IsActive = value;

                if (m_HintAnimation != null)
                {
                    if (value && m_TouchableObject.IsDraggable)
                    {
                        m_HintAnimation.StartAnimation();
                    }
                    else
                    {
                        m_HintAnimation.StopAnimation();
                    }
                }
            }

            if (value)
            {
                if (m_CurrentState == eIngredientObjectState.NONE)
                {
                    UpdateToNextState();
                }
            }
        }
    }
    
    public BakingTouchableObject TouchableObject
    {
        get
        {
            return m_TouchableObject;
        }
    }
    
    public eIngredientObjectState? CurrentState
    {
        get
        {
            return m_CurrentState;
        }
    }
    
    /// <summary>
    /// InitSpecialIngredient receives m_Bowl, so the bowl must be set through
    /// SetIngredientParameters before Start runs, or the animation is initialised with null.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        m_IngredientAnimation = GetComponentInChildren<IngredientAnimation>();
        InitSpecialIngredient(m_Bowl);
        if (m_TouchableObject == null)
        {
            m_TouchableObject = GetComponentInChildren<BakingTouchableObject>();
        }
    }

    /// <summary>
    /// Returning while paused also stops quantity transfer, because pouring advances only through
    /// UpdateState.
    /// </summary>
    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        UpdateState();
    }

    /// <summary>
    /// Drops references so callbacks that arrive after destruction hold no scene objects.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Bowl = null;
        m_CurrentAnimation = null;
        m_RecipeStep = null;
        m_BowlAnchor = null;
        m_IngredientAnimation = null;
        m_TouchableObject = null;
        m_HintAnimation = null;
    }

    /// <summary>
    /// Starts the bowl move without a drag. The object is deactivated first, and the state is
    /// forced. A null anchor keeps the previous target.
    /// </summary>
    public virtual void MoveToAnchorPosition(Transform anchor)
    {
        if (anchor != null)
        {
            m_TargetPosition = new Vector3(anchor.position.x, anchor.position.y, m_TouchableObject.transform.position.z);
            if(m_CenterAssetInBowl == true)m_TargetPosition.x = m_Bowl.BowlContentController.CurrentBowlContent.transform.position.x;
        }
        IsActive = false;
        UpdateToNextState(eIngredientObjectState.MOVE_TO_CONTAINER_ANCHOR);
    }
    
    /// <summary>
    /// Type and recipe data read later by AddIngredientToContainer and
    /// OnAddIngredientsAnimationStarted.
    /// </summary>
    public virtual void InitIngredient(RecipeIngredient recipeIngredient)
    {
        m_IngredientType = recipeIngredient.IngredientType;
        m_RecipeIngredient = recipeIngredient;
    }
    
    /// <summary>
    /// Supplies the bowl, step and anchor that the drag and pour steps depend on.
    /// </summary>
    public virtual void SetIngredientParameters(Bowl bowl, AddIngredientsRecipeStep step, bool isDynamicIngredient = false) 
    {
        m_Bowl = bowl;
        m_RecipeStep = step; 
        m_BowlAnchor = bowl.m_AddIngredientAnchor;
        m_IsDynamicIngredient=isDynamicIngredient;
    }

    /// <summary>
    /// Stops the pour animation in every state except IDLE.
    /// </summary>
    public virtual void StopAnimation()
    {
        if (m_CurrentState != eIngredientObjectState.IDLE && m_IngredientAnimation != null)
        {
            m_IngredientAnimation.StopAnimation();
        }
    }

    /// <summary>
    /// Assigning m_CurrentState directly skips OnStateChanged, so no state action runs.
    /// ADD_INGREDIENTS, the return move and EXIT are left to finish.
    /// </summary>
    public override void OnStepChange()
    {
        if (m_CurrentState != null)
        {
            switch (m_CurrentState)
            {
                case eIngredientObjectState.DRAGGED:
                    // Cancelling the touches ends the drag, and NONE then makes later TouchEnded
                    // handling a no-op.
                    SingletonComponent<TouchManager>.Instance.CancelAllTouches();
                    m_CurrentState = eIngredientObjectState.NONE;
                    break;

                case eIngredientObjectState.MOVE_TO_CONTAINER_ANCHOR:
                    m_CurrentState = eIngredientObjectState.NONE;
                    // Stopping with the delegate cleared keeps OnMovedToContainerAnchor from later
                    // advancing the reset state.
                    StopInterpolationAnimation();
                    break;

                case eIngredientObjectState.NONE:
                case eIngredientObjectState.IDLE:
                    if (m_TouchableObject != null)
                    {
                        m_TouchableObject.IsActive = false;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only resting states count as ready. Any animation or drag in progress blocks exit.
    /// </summary>
    public override bool IsReadyToExit()
    {
        return (m_CurrentState == eIngredientObjectState.IDLE || m_CurrentState == eIngredientObjectState.NONE);
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        // Only touch-state notifications from a BakingTouchableObject are handled. Base handling
        // has already run.
        if (subject is BakingTouchableObject && args is TouchableComponent.TouchableComponentState)
        {
            switch ((TouchableComponent.TouchableComponentState)args)
            {
            case TouchableComponent.TouchableComponentState.TouchBegan:
                {
                    OnValidTouchBegan();
                    break;
                }
            case TouchableComponent.TouchableComponentState.TouchMoved:
                {
                    OnTouchMoved();
                    break;
                }
            case TouchableComponent.TouchableComponentState.TouchEnded:
                {
                    OnTouchEnd();
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Accepts the drop as soon as the object enters the zone, without waiting for release. After
    /// the state advances, a later TouchEnded finds it no longer DRAGGED and does nothing.
    /// </summary>
    protected virtual void OnTouchMoved()
    {
        if (m_CurrentState == eIngredientObjectState.DRAGGED && IsInDraggingZone())
        {
            OnDraggedInsideZone();
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        }
    }

    /// <summary>
    /// On release, the drop is judged by the zone alone. It has no effect unless a drag is in
    /// progress.
    /// </summary>
    protected virtual void OnTouchEnd()
    {
        if (m_CurrentState == eIngredientObjectState.DRAGGED)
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
    /// The completion delegate is detached before stopping, so the stop cannot feed back into the
    /// state machine.
    /// </summary>
    protected virtual void StopInterpolationAnimation()
    {
        if (m_CurrentAnimation != null)
        {
            m_CurrentAnimation.m_InterpolationCompleteDelegate = null;
            m_CurrentAnimation.StopAnimation(true);
            m_CurrentAnimation = null;
        }
    }

    /// <summary>
    /// Called each unpaused frame. Pouring is the only state with per-frame work.
    /// </summary>
    protected virtual void UpdateState()
    {
        if (m_CurrentState == eIngredientObjectState.ADD_INGREDIENTS && m_IsAddingIngredients)
        {
            AddIngredientToContainer();
        }
    }

    /// <summary>
    /// An explicit state overrides the successor table. EXIT and a null state have no successor and
    /// stay as they are. OnStateChanged runs only on a real change, so repeating the current state
    /// does nothing.
    /// </summary>
    protected virtual void UpdateToNextState(eIngredientObjectState? nextState = null)
    {
        eIngredientObjectState? previousState = m_CurrentState;

        if (nextState != null)
        {
            m_CurrentState = nextState;
        }
        else
        {
            switch (m_CurrentState)
            {
            case eIngredientObjectState.NONE:
                m_CurrentState = eIngredientObjectState.IDLE;
                break;
            case eIngredientObjectState.IDLE:
                m_CurrentState = eIngredientObjectState.DRAGGED;
                break;
            case eIngredientObjectState.DRAGGED:
                m_CurrentState = eIngredientObjectState.MOVE_TO_CONTAINER_ANCHOR;
                break;
            case eIngredientObjectState.MOVE_TO_CONTAINER_ANCHOR:
                m_CurrentState = eIngredientObjectState.ADD_INGREDIENTS;
                break;
            case eIngredientObjectState.ADD_INGREDIENTS:
                m_CurrentState = eIngredientObjectState.EXIT;
                break;
            case eIngredientObjectState.MOVE_BACK_TO_START_ANCHOR:
                m_CurrentState = eIngredientObjectState.IDLE;
                break;
            }
        }

        if (previousState != m_CurrentState)
        {
            OnStateChanged(previousState);
        }
    }

    /// <summary>
    /// Runs the entry action of the new state. The previous state is passed for overrides, and this
    /// class does not use it.
    /// </summary>
    protected virtual void OnStateChanged(eIngredientObjectState? previousState)
    {
        switch (m_CurrentState)
        {
            // Move to none is immediate
            case eIngredientObjectState.NONE:
                IsActive = false;
                break;

            case eIngredientObjectState.IDLE:
                IsActive = true;
                break;

            case eIngredientObjectState.DRAGGED:
                IsActive = false;
                break;

            case eIngredientObjectState.MOVE_TO_CONTAINER_ANCHOR:
                MoveToContainerAnchor();
                break;

            case eIngredientObjectState.ADD_INGREDIENTS:
                AddIngredients();
                break;

            case eIngredientObjectState.MOVE_BACK_TO_START_ANCHOR:
                MoveBackToStartAnchor();
                break;

            case eIngredientObjectState.EXIT:
                OnAnimationSequenceCompleted(this);
                break;

            default:
                break;
        }
    }



    /// <summary>
    /// On a successful drop the state goes from DRAGGED to MOVE_TO_CONTAINER_ANCHOR, which starts
    /// the move.
    /// </summary>
    protected virtual void OnDraggedInsideZone()
    {
        NotifyObservers(eIngredientObjectEvent.DRAG_SUCCESSFUL);
        UpdateToNextState();
    }

    /// <summary>
    /// On a missed drop the state is forced to the return move, which ends back in IDLE.
    /// </summary>
    protected virtual void OnDraggedOutsideZone()
    {
        NotifyObservers(eIngredientObjectEvent.DRAG_RELEASE_OUTSIDE_TARGET_ZONE);

        UpdateToNextState(eIngredientObjectState.MOVE_BACK_TO_START_ANCHOR);
    }

    /// <summary>
    /// Duration scales with distance, so 200 units at 0.3 seconds per 400 gives 0.15 seconds.
    /// </summary>
    protected virtual void MoveToContainerAnchor()
    {
        m_TargetPosition += m_AnchorPositionOffset;
        float distance = Vector3.Distance(m_TouchableObject.transform.position, m_TargetPosition);
        float time = m_AnimationTime * distance / ANIMATION_DISTANCE;

        m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_TouchableObject.gameObject,
                                                                      m_TargetPosition,
                                                                      m_AnchorRotation,
                                                                      m_TouchableObject.transform.localScale,
                                                                      time,
                                                                      InterpolationAnimation.EaseInOutType.Quad,
                                                                      OnMovedToContainerAnchor);
        m_CurrentAnimation._IsLocal = false;
        m_CurrentAnimation.StartAnimation();

        // The shadow is hidden only when no child named Tool or Plate exists.
        if (transform.Find("Tool") == null && transform.Find("Plate") == null && m_Shadow != null)
        {
            m_Shadow.IsDragged = true;
            DesactivateShadow();
        }
    }

    /// <summary>
    /// Completion callback of the bowl move. It takes the anchor's depth and then advances to
    /// ADD_INGREDIENTS.
    /// </summary>
    protected virtual void OnMovedToContainerAnchor(GameObject ingredientObject)
    {
        // Solves the z-test issue for the combo and goes well with the weird parenting
        Vector3 newPosition = m_TouchableObject.transform.position;
        newPosition.z = m_BowlAnchor.position.z;
        m_TouchableObject.transform.position = newPosition;

        UpdateToNextState();
    }

    /// <summary>
    /// iTween calls OnMovedBackToStartAnchor by name on this gameObject when the move completes.
    /// </summary>
    protected virtual void MoveBackToStartAnchor()
    {
        Hashtable moveBackTable = new Hashtable();
        moveBackTable.Add("position", m_InitialIngredientPosition);
        moveBackTable.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveBackTable.Add("speed", MOVE_TO_START_VELOCITY);
        moveBackTable.Add("oncomplete", "OnMovedBackToStartAnchor");
        moveBackTable.Add("oncompletetarget", gameObject);
        iTween.MoveTo(m_TouchableObject.gameObject, moveBackTable);

        if (m_Shadow != null)
        {
            ActivateShadow();
            m_Shadow.IsDragged = true;
        }
    }

    /// <summary>
    /// The position is set exactly, so the start point is reached whatever the tween leaves behind.
    /// </summary>
    protected virtual void OnMovedBackToStartAnchor()
    {
        m_TouchableObject.transform.position = m_InitialIngredientPosition;

        if (m_IsMarkedAsHiding)
        {
            // Set directly, skipping OnStateChanged, so the touchable stays as it was and no event
            // is sent.
            m_CurrentState = eIngredientObjectState.NONE;
        }
        else
        {
            m_TouchableObject.IsActive = true;
            InactivityManager.Instance.StartInactivityObject();
            NotifyObservers(eIngredientObjectEvent.BACK_TO_IDLE);
            // MOVE_BACK_TO_START_ANCHOR advances to IDLE, which reactivates the object and the
            // hint.
            UpdateToNextState();
        }

        if (m_Shadow != null)
        {
            ActivateShadow();
        }
    }


    /// <summary>
    /// Without an IngredientAnimation no callback ever arrives, so the state stays in
    /// ADD_INGREDIENTS.
    /// </summary>
    protected virtual void AddIngredients()
    {
        NotifyObservers(eIngredientObjectEvent.ADD_INGREDIENTS_START);
        if (m_IngredientAnimation != null)
        {
            DisableInactivityAnimation();
            // These subscriptions stay in place until the sequence ends, and
            // OnAnimationSequenceFinished removes them so a repeat pour does not subscribe twice.
            m_IngredientAnimation.m_OnAnimationSequenceEnded += OnAnimationSequenceFinished;
            m_IngredientAnimation.m_OnAddAnimationStarted += OnAddIngredientsAnimationStarted;
            m_IngredientAnimation.m_OnAddAnimationEnded += OnAddIngredientsAnimationEnded;
            m_IngredientAnimation.StartAnimation();
        }

    }

    /// <summary>
    /// Opens the per-frame transfer window that UpdateState checks.
    /// </summary>
    protected virtual void OnAddIngredientsAnimationStarted()
    {
        m_IsAddingIngredients = true;
        //Update in the live recipe replacing the instruction.
        if(m_IsDynamicIngredient)
            RecipeManager.Instance.AddIngredientToRecipe(m_RecipeIngredient.IngredientType,m_RecipeIngredient.Quantity, m_RecipeIngredient.QuantityUnit);
    }

    /// <summary>
    /// Closes the transfer window, even if the quantity is not yet fully poured.
    /// </summary>
    protected virtual void OnAddIngredientsAnimationEnded()
    {
        m_IsAddingIngredients = false;
    }

    /// <summary>
    /// Ends the pour. The object either returns to its start first or goes straight to EXIT, or to
    /// NONE when marked as hiding.
    /// </summary>
    protected virtual void OnAnimationSequenceFinished()
    {
        if (m_IngredientAnimation != null)
        {
            m_IngredientAnimation.m_OnAnimationSequenceEnded -= OnAnimationSequenceFinished;
            m_IngredientAnimation.m_OnAddAnimationStarted -= OnAddIngredientsAnimationStarted;
            m_IngredientAnimation.m_OnAddAnimationEnded -= OnAddIngredientsAnimationEnded;
        }
        if (m_IsMultiComponent)
        {
            // Resets depth before the return so the interpolation runs at the start z.
            m_TouchableObject.transform.position = new Vector3(m_TouchableObject.transform.position.x, m_TouchableObject.transform.position.y, m_InitialIngredientPosition.z);
            m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_TouchableObject.gameObject,
               m_InitialIngredientPosition,
               m_InitialIngredientAngles,
               m_TouchableObject.transform.localScale,
               m_AnimationTime,
               InterpolationAnimation.EaseInOutType.Quad,
               OnIngredientTransitionEnded);
            m_CurrentAnimation._IsLocal = false;
            m_CurrentAnimation.StartAnimation();
        }
        else
        {
            UpdateToNextState(m_IsMarkedAsHiding ? eIngredientObjectState.NONE : eIngredientObjectState.EXIT);
        }
    }

    /// <summary>
    /// Tells the animation the quantity is done so it moves on to its next stage.
    /// </summary>
    protected virtual void OnIngredientsAdded()
    {
        if (m_IngredientAnimation != null)
        {
            m_IngredientAnimation.IsAddingCompleted = true;
            m_IngredientAnimation.StartNextAnimation();
        }
    }

    /// <summary>
    /// For non-UNIT amounts each frame adds deltaTime/duration of InitialQuantity, so 0.018/0.9 ×
    /// 100 adds 2 units. UNIT amounts add the whole remaining Quantity in one frame. A zero
    /// remaining quantity adds nothing.
    /// </summary>
    protected virtual void AddIngredientToContainer(bool isTransfer = false)
    {
        float quantity = m_RecipeIngredient.Quantity;
        float quantityToAdd = 0;
        if(m_RecipeIngredient.QuantityUnit != eIngredientUnit.UNIT)
        {
             quantityToAdd = (quantity == 0) ? quantity : (Time.deltaTime / m_CurrentAddIngredientDuration) * (m_RecipeIngredient.InitialQuantity);
        }
        else
        {
            if(m_RecipeIngredient.QuantityUnit == eIngredientUnit.UNIT)
                quantityToAdd = m_RecipeIngredient.Quantity;
        }



        if (m_Bowl != null && m_RecipeStep != null)
        {
            // Clamps the last frame so the step total never passes InitialQuantity. With 99 of 100
            // added, a 2-unit frame adds only 1.
            if (m_RecipeStep.AddedIngredientsForInstruction.ContainsKey(m_RecipeIngredient.IngredientType)
                 && (m_RecipeStep.AddedIngredientsForInstruction[m_RecipeIngredient.IngredientType].Quantity + quantityToAdd) > m_RecipeIngredient.InitialQuantity
                 && m_RecipeIngredient.QuantityUnit != eIngredientUnit.UNIT)
            {
                quantityToAdd = m_RecipeIngredient.InitialQuantity - m_RecipeStep.AddedIngredientsForInstruction[m_RecipeIngredient.IngredientType].Quantity;
            }

            // The same amount goes to the bowl, to the step and off the remaining quantity, which
            // keeps the three in step.
            m_Bowl.AddIngredient(m_RecipeIngredient.IngredientType, quantityToAdd, isTransfer);
            m_RecipeStep.AddIngredientsForStep(m_RecipeIngredient.IngredientType, quantityToAdd, m_RecipeIngredient.QuantityUnit);
            m_RecipeIngredient.RemoveQuantity(quantityToAdd);
        }

        // Completion is reached when nothing remains or when the step total equals the initial
        // amount exactly.
        if (m_RecipeIngredient.Quantity <= 0 || m_RecipeStep.AddedIngredientsForInstruction[m_RecipeIngredient.IngredientType].Quantity == m_RecipeIngredient.InitialQuantity)
        {
            OnIngredientsAdded();
        }
    }

    /// <summary>
    /// Completion of the multi-component return. It advances from ADD_INGREDIENTS to EXIT unless
    /// the object is hiding.
    /// </summary>
    protected virtual void OnIngredientTransitionEnded(GameObject transitionObject)
    {
        if (MarkedAsHiding)
        {
            UpdateToNextState(eIngredientObjectState.NONE);
        }
        else
        {
            UpdateToNextState();
        }
    }

    /// <summary>
    /// Notifies the delegate and observers first, then rests the object in NONE directly, without
    /// running OnStateChanged.
    /// </summary>
    protected virtual void OnAnimationSequenceCompleted(IngredientObject ingredientObject)
    {
        if (m_OnAnimationOver != null)
        {
            m_OnAnimationOver(this);
        }

        NotifyObservers(eIngredientObjectEvent.SEQUENCE_FINISHED);
        m_CurrentState = eIngredientObjectState.NONE;

        if (m_TouchableObject != null)
        {
            m_TouchableObject.IsActive = false;
            // The object is left inactive at the dragging depth offset.
            m_TouchableObject.transform.position = new Vector3(m_TouchableObject.transform.position.x, m_TouchableObject.transform.position.y, m_InitialIngredientPosition.z + INGREDIENT_POSITIONER_DEPTH_OFFSET);
        }
    }

    /// <summary>
    /// Records the start point used by the return move and the multi-component transition, then
    /// lifts the object in z while it is dragged.
    /// </summary>
    protected virtual void OnValidTouchBegan()
    {
        InactivityManager.Instance.StopAllInactivityObjects();
        m_InitialIngredientPosition = m_TouchableObject.transform.position;
        m_InitialIngredientAngles = m_TouchableObject.transform.eulerAngles;
        m_TouchableObject.transform.position = new Vector3(m_TouchableObject.transform.position.x, m_TouchableObject.transform.position.y, m_InitialIngredientPosition.z + INGREDIENT_POSITIONER_DEPTH_OFFSET);
        
        if (m_BowlAnchor != null)
        {
            // The target keeps the lifted z so later distance checks depend on x and y.
            m_TargetPosition = new Vector3(m_BowlAnchor.position.x, m_BowlAnchor.position.y, m_TouchableObject.transform.position.z);
            if(m_CenterAssetInBowl == true)m_TargetPosition.x = m_Bowl.BowlContentController.CurrentBowlContent.transform.position.x;
        }
        NotifyObservers(eIngredientObjectEvent.DRAG_BEGAN);
        // From IDLE this moves to DRAGGED, which deactivates the object so the hint stops.
        UpdateToNextState();
        if (transform.Find("Tool") == null && transform.Find("Plate") == null && m_Shadow != null)
        {
            m_Shadow.IsDragged = true;
            DesactivateShadow();
        }
        if (m_HintAnimation != null)
        {
            m_HintAnimation.StopAnimation();
        }
    }

    /// <summary>
    /// With a collider, the test point takes the bounds' centre z so only x and y decide. Without a
    /// bowl, the object is never in the zone.
    /// </summary>
    protected virtual bool IsInDraggingZone()
    {
        Vector2 touchablePosition = new Vector2(m_TouchableObject.transform.position.x, m_TouchableObject.transform.position.y);
        Vector2 targetPosition = new Vector2(m_TargetPosition.x, m_TargetPosition.y);

        if (m_Bowl != null)
        {
            if (m_Bowl.m_DraggingZone == null)
            {
                return Vector2.Distance(touchablePosition, targetPosition) <= TARGET_RADIUS;
            }
            else
            {
                Vector3 vec = new Vector3(touchablePosition.x, touchablePosition.y, m_Bowl.m_DraggingZone.bounds.center.z);
                return m_Bowl.m_DraggingZone.bounds.Contains(vec);
            }
        }

        return false;
    }

    /// <summary>
    /// Lets the pour animation prepare itself for the given bowl.
    /// </summary>
    protected virtual void InitSpecialIngredient(Bowl bowl)
    {
        if (m_IngredientAnimation != null)
        {
            m_IngredientAnimation.InitAnimatedIngredient(bowl);
        }
    }
}
