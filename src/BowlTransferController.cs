using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// Class that manages an entire transfer sequence.
/// The transfer is meant to happen between two bowls, the bowl must be moved to a valid target position/rotation for it to be emptied into the destination bowl.
/// </summary>

public class BowlTransferController : SubjectObserver {

    // Events raised by object (facilitate observer pattern implementation)
    public enum eBowlObjectEvent {
        DRAG_BEGAN, // Drag has just started
        DRAG_RELEASE_OUTSIDE_TARGET_ZONE, // User released the bowl outside the target destination
        DRAG_SUCCESSFUL, // User released the bowl on the target destination
        BACK_TO_IDLE, // Bowl is back to initial position
        SEQUENCE_FINISHED, // Whole sequence is finished

        ADD_INGREDIENTS_START, // Adding ingredients started

        POURING_DONE, // Pouring is done
        READY_TO_POUR, // When Object is in correct position and ready to pour

        POURING_STARTED, // Pouring called to start
        POURING_STOPPED // Pouring called to stop
    };

    // Internal state for transfer
    public enum eBowlTransferState {
        NONE,
        IDLE, // Bowl is waiting for interaction (input or behaviour), in starting position
        DRAGGED, // Bowl is being dragged
        MOVING_TO_TRANSFER_ANCHOR, // Transitions between anchors
        POURING, // Actually pouring, bowl is anchored
        MOVING_BACK_TO_ANCHOR, // Movements to reset position is playing
        EXIT // whole sequence is finished
    }

    public float m_BowlMovementDuration = BOWL_MOVEMENT_DURATION; // Total time animation takes
    public Vector3 m_BowlTransferOffset = Vector3.zero; // offset to add to the destination
    public BakingTouchableObject m_TouchableObject;
    public DynamicMixture m_MixtureController;
    public AudioClip m_PouringLoopSFXStart;
    public AudioClip m_PouringLoopSFXLoop;
    public AudioClip m_PouringLoopSFXEnd;
    public float m_PouringSFXDelay = 0.2f;
    public HintAnimation m_HintAnimation;

    protected const float BOWL_MOVEMENT_DURATION = 0.5f;

    protected bool m_FirstTransferOnSubContainer = true;
    
    // Inner working variables
    protected Vector3 m_InitialIngredientPosition = Vector3.zero;
    protected Vector3 m_InitialIngredientAngles = Vector3.zero;
    protected Vector3 m_TargetPosition = Vector3.zero;

    protected Bowl m_Bowl;
    protected Bowl m_DestinationBowl;
    protected Transform m_BowlAnchor;
    protected InactivityObject m_BowlInactivityObject;
    protected InterpolationAnimation m_CurrentAnimation = null;
    protected BowlTransferRecipeStep m_RecipeStep;

    protected eBowlTransferState? m_BowlTransferState = eBowlTransferState.IDLE;

    protected Dictionary<string, float> m_BowlContentCopy = new Dictionary<string, float>();

    protected bool m_MarkedForExit = false;
    protected bool m_TransferStartedInternally = true;

    protected float m_StartMixtureRatio;
    protected float m_LastMixtureRatio;
    protected float m_MinimumMixtureRatio;
    

    public const float BOWL_DEPTH_OFFSET = -20f;
    public const float TARGET_RADIUS = 200f;

    StoppableCoroutine m_PouringDelay = null;

    public bool IsTransferCompleted {
        get {
            return (m_MixtureController.CurrentMixtureRatio <= m_MinimumMixtureRatio);
        }
    }

    public float TransferPercentage  {
        get {
            return Mathf.Abs(m_MinimumMixtureRatio - 1f);
        }
        set {
            m_MinimumMixtureRatio = (1f - value);

            m_MixtureController.MinimumMixtureRatio = m_MinimumMixtureRatio;
        }
    }

    public bool IsActive {
        get {
            return (m_TouchableObject != null) ? m_TouchableObject.IsActive : false;
        } 

        set {
            if(m_HintAnimation != null) {
                if (value) {
                    m_HintAnimation.StartAnimation();
                } else {
                    m_HintAnimation.StopAnimation();
                }
            }

            if(m_TouchableObject != null) {
                m_TouchableObject.IsActive = value;
            }

            if (value && m_BowlTransferState == eBowlTransferState.NONE) {
                UpdateToNextState();
            }
        }
    }

    protected virtual void Awake()
    {
        m_BowlInactivityObject = GetComponentInChildren<InactivityObject>();

        // Get the ingredient type that the object pours
        m_MixtureController = GetComponentInChildren<DynamicMixture>();

        if (m_MixtureController != null)
            m_MixtureController.RegisterObserver(this);

        m_Bowl = GetComponent<Bowl>();

        // Register observers
        if (m_TouchableObject != null)
            m_TouchableObject.RegisterObserver(this);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        if(m_BowlContentCopy != null) {
            m_BowlContentCopy.Clear();
            m_BowlContentCopy = null;
        }

        StopInterpolationAnimation();

        m_Bowl = null;
        m_DestinationBowl = null;
        m_BowlAnchor = null;
        m_RecipeStep = null;
        m_BowlInactivityObject = null;
        m_HintAnimation = null;

        if(m_PouringDelay != null) {
            m_PouringDelay.Stop();
            m_PouringDelay = null;
        }

        m_MixtureController = null;

        if (null != m_PouringLoopSFXLoop && !AudioManager.IsInstanceNull) {
            AudioManager.Instance.RemoveLoopingSFX("BowlTransfer");
        }
    }

    // Implements SubjectObserver
    override public void OnNotify(ISubject subject, System.Object args) {
        base.OnNotify(subject, args);

        if (subject is BakingTouchableObject && args is TouchableComponent.TouchableComponentState && m_DestinationBowl != null) {
            switch ((TouchableComponent.TouchableComponentState)args) {
                 case TouchableComponent.TouchableComponentState.TouchBegan:
                    OnValidTouchBegan();
                    break;

                case TouchableComponent.TouchableComponentState.TouchMoved:
                    OnTouchMoved();
                    break;

                case TouchableComponent.TouchableComponentState.TouchEnded:
                    OnTouchEnd();
                    break;
            }
        } else if (subject is DynamicMixture) {
            switch ((DynamicMixture.ePouringEvent)args) {
                case DynamicMixture.ePouringEvent.POURING_MIXTURE_RATIO_CHANGED:
                    float transferedRatio = m_LastMixtureRatio - m_MixtureController.CurrentMixtureRatio;

                    if (transferedRatio > 0.0f) {
                        if (m_BowlTransferState == eBowlTransferState.POURING) {
                            Transfer(transferedRatio / m_StartMixtureRatio);
                        }
                    }

                    break;

                case DynamicMixture.ePouringEvent.POURING_IN_STARTED:
                    if(m_PouringDelay != null) {
                        m_PouringDelay.Stop();
                        m_PouringDelay = null;
                    }
                    NotifyObservers((System.Object)eBowlObjectEvent.POURING_STARTED);

                    m_PouringDelay = this.StartStoppableCoroutine(DelaySFXStart(m_PouringSFXDelay), true);

                    break;

                case DynamicMixture.ePouringEvent.POURING_OUT_STARTED:
                    if(m_PouringDelay != null) {
                        m_PouringDelay.Stop();
                        m_PouringDelay = null;
                    }

                    if (null != m_PouringLoopSFXLoop) {
                        AudioManager.Instance.StopLoopingSFX("BowlTransfer", false);
                    }                    

                    NotifyObservers((System.Object)eBowlObjectEvent.POURING_STOPPED);

                    break;
            }
        }
    }

    public virtual bool IsReadyToExit() {
        return m_BowlTransferState == eBowlTransferState.IDLE || m_BowlTransferState == eBowlTransferState.NONE;
    }

    /// <summary>
    /// Called by the state machine of the tutorial levels to mark the controller for exit.
    /// The idea is to prevent any fast movement, and resume after last animation is facilitated
    /// In order to do a fast exit call ForceExit()
    /// </summary>
	public virtual void GetReadyToExit() {
        m_MarkedForExit = true;

        switch(m_BowlTransferState) {
            case eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR:
            case eBowlTransferState.MOVING_BACK_TO_ANCHOR:
                StopInterpolationAnimation();

                // Force NONE state in next update
                m_BowlTransferState = eBowlTransferState.NONE;

                break;

            case eBowlTransferState.POURING:
                EnableBowlTransfer(false);

                break;
        }
    }

    /// <summary>
    /// Called by the state machine of the tutorial levels to Init the bowl transfer - must be called each time we initialize a new bowl transfer sequence
    /// </summary>
    public virtual void InitBowlTransfer(Transform bowlSceneAnchor, Bowl destinationBowl) {
        m_RecipeStep = RecipeManager.Instance.GetCurrentRecipeStep() as BowlTransferRecipeStep;

        m_BowlAnchor = bowlSceneAnchor;

        if (m_TouchableObject != null)
            m_TouchableObject.IsActive = (destinationBowl != null);

        m_DestinationBowl = destinationBowl;

        if (m_BowlContentCopy == null) {
            m_BowlContentCopy = new Dictionary<string, float>();
        }

        // Use a copy of the original bowl content, not to modify it
        foreach (KeyValuePair<string, float> item in m_Bowl.CurrentIngredientsInBowl) {
            if (!m_BowlContentCopy.ContainsKey(item.Key)) {
                m_BowlContentCopy.Add(item.Key, item.Value);
            } else {
                m_BowlContentCopy[item.Key] = item.Value;
            }
        }

        m_FirstTransferOnSubContainer = true;

        if (m_MixtureController != null) {
            m_StartMixtureRatio = m_MixtureController.CurrentMixtureRatio;
            
            if (m_StartMixtureRatio > m_MixtureController.m_LiquidFullRatio) {
                m_StartMixtureRatio = m_MixtureController.m_LiquidFullRatio;
            }

            m_LastMixtureRatio = m_StartMixtureRatio;
        }

        if (m_DestinationBowl != null) {
			IsActive = true;
		}
    }

    /// <summary>
    /// Start fetched pouring from the other bowl - must be called each time we start a new bowl transfer  sequence
    /// </summary>
    public virtual void EnableBowlTransfer(bool enable) {
        if (enable) {
            if (m_BowlTransferState == eBowlTransferState.NONE) {
                UpdateToNextState();
            }
        } else {
            if (m_BowlInactivityObject != null)
                m_BowlInactivityObject.StopAnimation();

            m_MixtureController.EnablePouring(false);

            m_Bowl.IsTransfering = false;
        }
    }

    /// <summary>
    /// If not already started, start the pouring sequence
    /// This function is useful after a ResetBowl to be able to make some use of the instance before going fully in the pouring sequence
    /// </summary>
    public virtual void StartTransferSequence() {
        if (m_BowlTransferState == eBowlTransferState.IDLE) {
            UpdateToNextState();
        }
    }

    public virtual void MoveToTransferAnchor() {
        m_TransferStartedInternally = false;

        UpdateToNextState(eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR);
    }


    /// <summary>
    /// Called by the state machine of the tutorial levels to reset the bowl position - must be called each time we re-use the bowl
    /// </summary>
	public virtual void ResetBowl (Transform bowlAnchor, Dictionary<string, float> ingredients, Dictionary<string, float> foodColoring) {
        m_Bowl.IsTransfering = false;

        m_Bowl.transform.position = bowlAnchor.position;
        m_Bowl.transform.eulerAngles = bowlAnchor.eulerAngles;
        m_Bowl.transform.localScale = bowlAnchor.localScale;

        m_BowlTransferState = eBowlTransferState.NONE;

        StopInterpolationAnimation();

        if(m_BowlContentCopy != null) {
            m_BowlContentCopy.Clear();
        }

        m_FirstTransferOnSubContainer = true;

        if (ingredients != null) {
            foreach (KeyValuePair<string, float> item in ingredients) {
                m_Bowl.AddIngredient(item.Key, -item.Value, true);
            }

            ingredients.Clear();
        }
        if (foodColoring != null) {
            foreach (KeyValuePair<string, float> item in foodColoring) {
                m_Bowl.AddFoodColoring(item.Key, -item.Value);
            }

            foodColoring.Clear();
        }
		if (m_MixtureController != null) {
            m_MixtureController.Reset(m_StartMixtureRatio);
		}
	}

    protected virtual void StopInterpolationAnimation() {
        if(m_CurrentAnimation != null) {
            m_CurrentAnimation.m_InterpolationCompleteDelegate = null;
            m_CurrentAnimation.StopAnimation(true);
            m_CurrentAnimation = null;
        }
    }
    
    // ------------------------------------------------------------------------
    // State machine
    // ------------------------------------------------------------------------

    /// <summary>
    /// Transfers between two bowls
    /// </summary>
    protected virtual void Transfer(float transferedRatio) {
        // Update internal status
        OnTransferStarted();

        TransferIngredients(transferedRatio);

        // Update value
        m_LastMixtureRatio = m_MixtureController.CurrentMixtureRatio;

        // Notify observers
        NotifyObservers();

        if (m_MixtureController.CurrentMixtureRatio <= m_MinimumMixtureRatio) {
            OnTransferFinished();
        }
    }

    /// <summary>
    /// Update the internal state machine, nextState is an optional parameter when not specified the state machine will increment to its
    /// following value within the enum.
    /// Be carefull to always check if the managed object still exist before calling it since your observer object might have been deleted meanwhile.
    /// </summary>
    protected virtual void UpdateToNextState( eBowlTransferState? nextState = null ) {
        eBowlTransferState? previousState = m_BowlTransferState;

        if (nextState != null) {
            m_BowlTransferState = nextState;
        } else {
            switch (m_BowlTransferState) {
                case eBowlTransferState.NONE:
                    m_BowlTransferState = eBowlTransferState.IDLE;
                    break;

                case eBowlTransferState.IDLE:
                    m_BowlTransferState = eBowlTransferState.DRAGGED;
                    break;

                case eBowlTransferState.DRAGGED:
                    m_BowlTransferState = eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR;
                    break;

                case eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR:
                    m_BowlTransferState = eBowlTransferState.POURING;
                    break;

                case eBowlTransferState.POURING:
                    if (IsTransferCompleted) {
                        if(m_TransferStartedInternally) {
                            m_BowlTransferState = eBowlTransferState.MOVING_BACK_TO_ANCHOR;
                        } else {
                            m_BowlTransferState = eBowlTransferState.IDLE;
                        }

                        NotifyObservers((System.Object)eBowlObjectEvent.POURING_DONE);
                    } else {
                        m_BowlTransferState = eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR;
                    }
                    break;

                case eBowlTransferState.MOVING_BACK_TO_ANCHOR:
                    m_BowlTransferState = eBowlTransferState.IDLE;
                    break;
            }
        }

        if( m_BowlTransferState != previousState) {
              OnStateChanged(previousState);
        }
    }

    protected virtual void OnStateChanged(eBowlTransferState? previousState) {
        switch( m_BowlTransferState ) {
            case eBowlTransferState.NONE:
                IsActive = false;
                 EnableBowlTransfer(false);

            break;

            case eBowlTransferState.IDLE:
                IsActive = true;
                      
                if (m_BowlInactivityObject != null)
                    m_BowlInactivityObject.StartInactivityAnimation();

            break;

            case eBowlTransferState.MOVING_TO_TRANSFER_ANCHOR:
                MoveBowlToPourAnchor();
            break;

            case eBowlTransferState.POURING:
                IsActive = false;

                if (m_MixtureController != null) {
                    m_LastMixtureRatio = m_MixtureController.CurrentMixtureRatio;

                    m_MixtureController.EnablePouring(true);
                }
            break;

            case eBowlTransferState.MOVING_BACK_TO_ANCHOR:
                MoveBowlBackToStartAnchor();

            break;
        }
    }

    protected virtual void OnValidTouchBegan()
    {
        InactivityManager.Instance.StopAllInactivityObjects();

        m_InitialIngredientPosition = m_TouchableObject.gameObject.transform.position;
        m_InitialIngredientAngles = m_TouchableObject.gameObject.transform.eulerAngles;
        m_TouchableObject.gameObject.transform.position = new Vector3(m_TouchableObject.gameObject.transform.position.x, m_TouchableObject.gameObject.transform.position.y, m_InitialIngredientPosition.z + BOWL_DEPTH_OFFSET );

        if (m_DestinationBowl.TransferAnchor != null) {
            m_TargetPosition = new Vector3(m_DestinationBowl.TransferAnchor.position.x, m_DestinationBowl.TransferAnchor.position.y, m_TouchableObject.gameObject.transform.position.z);
        }

        // Inform the Bowl Shadow that we're dragging the object
        if (m_Bowl.m_Shadow != null) {
            m_Bowl.m_Shadow.IsDragged = true;
            m_Bowl.DesactivateShadow();
        }

        // Stop hint animation if it has been activated
        if (m_HintAnimation != null) {
            m_HintAnimation.StopAnimation();
        }

        UpdateToNextState();

        NotifyObservers((System.Object)eBowlObjectEvent.DRAG_BEGAN);
    }

    protected virtual void OnTouchMoved()
    {
        if (m_BowlTransferState == eBowlTransferState.DRAGGED) {
            // Mouse or touch moved so see if we are in the dragging zone
            if (IsInDraggingZone()) {
                OnDraggedInsideZone();

                // Make this touch to be cancelled, therefore next touchEnd won't be dispatched.
                SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            }
        }
    }

	protected virtual void OnTouchEnd()
	{
		if(m_BowlTransferState == eBowlTransferState.DRAGGED) {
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
    /// Check if the object being dragged is in the dragging zone.
    /// </summary>
    /// <returns>True if the object is in the dragging zone</returns>
    protected virtual bool IsInDraggingZone() {
        Vector2 currentPosition = new Vector2(m_TouchableObject.transform.position.x, m_TouchableObject.transform.position.y);
        Vector2 targetPosition = new Vector2(m_TargetPosition.x, m_TargetPosition.y);

        if (m_DestinationBowl != null) {
            if(m_DestinationBowl.m_DraggingZone == null) {
                return Vector2.Distance(currentPosition, targetPosition) <= TARGET_RADIUS;
            } else {
                Vector3 vCurrentPosition = new Vector3(currentPosition.x, currentPosition.y, m_DestinationBowl.m_DraggingZone.bounds.center.z);
                return m_DestinationBowl.m_DraggingZone.bounds.Contains(vCurrentPosition);
            }
        }

        return false;
    }

    protected virtual void OnDraggedInsideZone() {
        UpdateToNextState();
    }

    protected virtual void OnDraggedOutsideZone() {
        UpdateToNextState(eBowlTransferState.MOVING_BACK_TO_ANCHOR);
    }

    protected virtual void OnTransferStarted() {
        m_Bowl.IsTransfering = true;

        NotifyObservers((System.Object)eBowlObjectEvent.POURING_STARTED);

        if (m_FirstTransferOnSubContainer) {
            OnTransferToBowlStarted();

            m_FirstTransferOnSubContainer = false;
        }
    }

    protected virtual void OnTransferStopped() {
        if (m_MarkedForExit) {
            if (m_MixtureController != null) {
                m_MixtureController.EnablePouring(false);
            }

            m_Bowl.IsTransfering = false;

            m_BowlTransferState = eBowlTransferState.NONE;
        }

        // Don't notify "finished" as we didn't get to the end of the transfer
    }

    protected virtual void OnTransferFinished() {
        m_Bowl.IsTransfering = false;

        // Let's switch to the secondary container (alpha version simplifies things by providing a twin container capability for the mixture bowls)
        ++m_DestinationBowl.SubContainerIndex;

        UpdateToNextState();
    }

    // ------------------------------------------------------------------------
    // Transitions
    // ------------------------------------------------------------------------
    protected virtual void MoveBowlToPourAnchor() {
        IsActive = false;

        // Stop idle animation so it doesn't interfere in the position of the object
        if (m_BowlInactivityObject != null)
            m_BowlInactivityObject.StopAnimation();

        if (m_DestinationBowl != null && m_DestinationBowl.TransferAnchor != null) {
            m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_Bowl.gameObject, m_DestinationBowl.TransferAnchor.position, transform.eulerAngles, m_DestinationBowl.TransferAnchor.localScale,
                                m_BowlMovementDuration, InterpolationAnimation.EaseInOutType.Quad, OnTransitionFinished, true);

            m_CurrentAnimation._IsLocal = false;
            m_CurrentAnimation.StartAnimation();
        }

        if (m_Bowl.m_Shadow != null) {
            m_Bowl.m_Shadow.IsDragged = true; // It still can be dragged
            m_Bowl.DesactivateShadow();
        }
    }

    protected virtual void OnTransitionFinished(GameObject movingObject) {
        // If in return movement, change mode to NONE
        if (m_BowlTransferState == eBowlTransferState.MOVING_BACK_TO_ANCHOR) {
            if(m_Bowl.MarkedAsHiding) {
                m_BowlTransferState = eBowlTransferState.NONE;
            } else {
                m_TouchableObject.IsActive = true;
                InactivityManager.Instance.StartInactivityObject();
                // Notify the observers
                NotifyObservers((System.Object)eBowlObjectEvent.BACK_TO_IDLE);
                UpdateToNextState();
            }

            NotifyObservers();

            m_Bowl.ActivateShadow();
        } else {
            UpdateToNextState();

            NotifyObservers((System.Object)eBowlObjectEvent.READY_TO_POUR);
        }
    }

    protected virtual void MoveBowlBackToStartAnchor() {
        IsActive = false;

        // Stop (=> hide) the particles
        if (m_MixtureController != null) {
            m_MixtureController.EnablePouring(false);
        }

        // Move ingredient back to its start position
        if (m_Bowl != null) {
            m_CurrentAnimation = InterpolationAnimation.InterpolateObject(m_Bowl.gameObject, m_BowlAnchor.position, m_BowlAnchor.eulerAngles, m_BowlAnchor.localScale,
                                0.5f, InterpolationAnimation.EaseInOutType.Quad, OnTransitionFinished, true);
            m_CurrentAnimation._IsLocal = false;
            m_CurrentAnimation.StartAnimation();
        }

        // Inform the Bowl Shadow that we dropped the object
        if (m_Bowl.m_Shadow != null) {
            m_Bowl.ActivateShadow();
            m_Bowl.m_Shadow.IsDragged = true; //Drag restart after animation
        }
    }

    // ------------------------------------------------------------------------
    // Update the recipe
    // ------------------------------------------------------------------------
    protected virtual void OnTransferToBowlStarted() {
        foreach (KeyValuePair<string, float> item in m_Bowl.FoodColoringIngredients) {
            m_DestinationBowl.AddFoodColoring(item.Key, item.Value);

            m_RecipeStep.AddIngredient(m_RecipeStep.AddedFoodColoringToBowl, item.Key, item.Value);
        }

        foreach (KeyValuePair<string, List<SpecialIngredient>> pair in m_Bowl.BowlContentController.SpecialIngredients) {
            if (pair.Value.Count > 0 && pair.Value[0].CanTransferBowls) {
                m_DestinationBowl.AddSpecialIngredient(pair.Key, pair.Value.Count, false);

                m_RecipeStep.AddIngredient(m_RecipeStep.AddedFoodColoringToBowl, pair.Key, pair.Value.Count);
            }
        }
    }

    /// <summary>
    /// Moves the given ratio of each copied ingredient from this bowl to the destination bowl
    /// </summary>
    protected virtual void TransferIngredients(float ratio) {
        foreach (KeyValuePair<string, float> item in m_BowlContentCopy) {
            AddIngredientToDestinationBowl(item.Key, item.Value * ratio);
            RemoveIngredientFromBowl(item.Key, item.Value * ratio);
        }
    }

    protected virtual void AddIngredientToDestinationBowl(string ingredientType, float quantity) {
        if (m_DestinationBowl != null && m_RecipeStep != null) {
            m_DestinationBowl.AddIngredient(ingredientType, quantity, true);
            m_RecipeStep.AddIngredient(m_RecipeStep.AddedIngredientsToBowl, ingredientType, quantity);
        }
    }

    protected virtual void RemoveIngredientFromBowl(string ingredientType, float quantity) {
        if (m_Bowl != null && m_RecipeStep != null) {
            m_Bowl.AddIngredient(ingredientType, -quantity, true);
            m_RecipeStep.AddIngredient(m_RecipeStep.RemovedIngredientsFromBowl, ingredientType, -quantity);

        }
    }

    private IEnumerator DelaySFXStart(float delay) {
        yield return new WaitForSeconds(delay);
        if (null != m_PouringLoopSFXLoop) {
            AudioManager.Instance.PlayLoopingSFX("BowlTransfer", m_PouringLoopSFXStart, m_PouringLoopSFXLoop, m_PouringLoopSFXEnd, 1.0f, false);
        }
    }
}
