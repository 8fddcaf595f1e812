/*
 * A generic Unity view that runs one step of a recipe. It loads the step's persistent objects,
 * tray, scene setup and appliance tool, plays intro, prompt and outro voice-overs, tracks the
 * items added, and moves forward or back through RecipeManager. Loading runs from OnViewLoaded
 * through OnStepViewLoaded into LoadStep. Opening and closing go through the StepItemPositionner,
 * whose events come back in OnNotify to finish each sequence. Finishing a step moves m_StepState
 * from PLAYING through STEP_CLOSING to GOING_TO_NEXT or EXITING, and StartClosingSequence picks
 * confetti, a checkmark or a direct payoff on that state. Special orders, appliance swapping and
 * upsell share the same step and appliance fields and are switched on by configuration keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// Unity adds a StepItemPositionner with this view. Awake caches it, and showing and hiding the
/// step's items both go through it.
/// </summary>
[RequireComponent(typeof(StepItemPositionner))]
public class RecipeStepView<T> : View where T : RecipeStep
{
    /// <summary>
    /// The value is compared against the UIButton's m_UIButtonID after a cast in OnNotify, so the
    /// next button must carry exactly this ID for a press to finish the step.
    /// </summary>
    public enum eButtonId
    {
        NEXT_STEP = 100,
    }

    /// <summary>
    /// The value held in m_StepState. It starts at LOADING, the enum's zero value. OnStepStarted
    /// sets PLAYING, OnStepFinish STEP_CLOSING, OnNextStep GOING_TO_NEXT or EXITING, OnPreviousStep
    /// GOING_TO_PREVIOUS and OnQuit EXITING. StartClosingSequence, OnHideCompleted and OnDestroy
    /// branch on it.
    /// </summary>
    public enum eStepState
    {
        LOADING,
        PLAYING,
        STEP_CLOSING,
        GOING_TO_PREVIOUS,
        GOING_TO_NEXT,
        EXITING
    }

    /// <summary>
    /// Resources path of the prefab that DisplaySpecialOrderHint instantiates under this view.
    /// </summary>
    const string SPECIAL_ORDER_PREFAB_PATH = "Prefabs/GameScene/SpecialOrders/SpecialOrderHint";

    /// <summary>
    /// Flow action that LoadApplianceMenu triggers, with the appliance and promo VO lists, to open
    /// the appliance menu additively.
    /// </summary>
    protected const string APPLIANCE_MENU_ACTION = "OPEN_APPLIANCE_MENU";

    /// <summary>
    /// Location and prefab path handed to MoreAppsManager when the step allows the more-apps
    /// button.
    /// </summary>
    public const string MORE_APPS_LOCATION = "InGame";
    public const string MORE_APPS_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonBottomLeft";

    /// <summary>
    /// Holds the same configuration key string as AUTO_SELECT_PAID_APPLIANCE_TOOL_KEY below.
    /// </summary>
    protected const string APPLIANCE_TOOL_SELECT_PAID_AUTOMATICALLY_KEY = "SelectPaidToolAutomatically";

    const string TELEMETRY_STEP_STARTED_KEY = "STARTED";
    const string TELEMETRY_ADDED_INGREDIENT_KEY = "ADDED_INGREDIENT";
    const string TELEMETRY_SELECTED_APPLIANCE_KEY = "ApplianceSelected";
    const string TELEMETRY_ALL_SELECTED_INGREDIENTS = "ALL_SELECTED_INGREDIENTS";
    const string TELEMETRY_STEP_FINISHED_KEY = "FINISHED";

    /// <summary>
    /// Seconds of confetti counted in Update before OnPayoffEnded runs. The wait lasts longer while
    /// outro VOs are still playing.
    /// </summary>
    protected const float CONFETTI_DURATION = 4.0f;

    /// <summary>
    /// Parameter name that LogTelemetryEvents uses once per item in m_ItemsForTelemetry.
    /// </summary>
    protected const string TELEMETRY_ITEM_SELECTED = "ItemSelected";

    /// <summary>
    /// Read by SetupVOAnimation to decide whether the voice-over window is created or removed when
    /// the step loads.
    /// </summary>
    public bool m_DisplayVOAnimation = true;

    /// <summary>
    /// May be left unassigned; every use checks for null. A press reaches OnNotify and calls
    /// OnStepFinish.
    /// </summary>
    public UIButton m_NextButton;

    /// <summary>
    /// Receives every SendEvent call, such as ADD_ITEM_EVENT_NAME from AddItem. When it is null the
    /// events go nowhere.
    /// </summary>
    public RecipeStepListener m_RecipeStepListener;

    /// <summary>
    /// Indexed by the step's SceneSetupIndex. LoadSceneSetups keeps only that entry active.
    /// </summary>
    public SceneSetup[] m_SceneSetups;

    /// <summary>
    /// Sent through SendEvent by AddItem, with the added item ID as the parameter.
    /// </summary>
    public const string ADD_ITEM_EVENT_NAME = "ADD_ITEM_EVENT";
    public const string ADD_ITEM_DENIED_EVENT_NAME = "ADD_ITEM_DENIED_EVENT";

    /// <summary>
    /// Integer interval read by PlayPromoVOs to space promo voice-overs over successive calls.
    /// </summary>
    private const string PROMO_VO_PLAY_INTERVAL_KEY = "AppliancePromoVOPlayInterval";
    /// <summary>
    /// When this configuration value is false, ConfigureApplianceSwapButton destroys the swap
    /// button, and neither promo VOs from LoadApplianceMenu nor the upsell coroutine run.
    /// </summary>
    private const string APPLIANCE_TOOL_SWAPPING_KEY = "ApplianceToolSwappingEnabled";
    private const string AUTO_SELECT_PAID_APPLIANCE_TOOL_KEY = "SelectPaidToolAutomatically";

    /// <summary>
    /// ConfigureApplianceSwapButton can destroy this button and set it to null, so every later use
    /// checks for null first.
    /// </summary>
    [SerializeField]
    protected ApplianceToolSelectionButton m_ApplianceToolSelectionButton;

    /// <summary>
    /// When false, OnApplianceSelection skips loading any appliance and calls OnStepStarted
    /// directly.
    /// </summary>
    protected bool m_LoadApplianceOnViewOpened = true;
    /// <summary>
    /// Set by InitAppliance and ReplaceAppliance, and may stay null for steps without appliances.
    /// Telemetry, promo VOs, tool cycling and upsell all read it.
    /// </summary>
    protected ApplianceTool m_CurrentApplianceTool = null;

    /// <summary>
    /// Created by LoadTray when the step has tray data. OnDestroy detaches its open and close
    /// handlers.
    /// </summary>
    protected BakingTrayController m_TrayController = null;
    /// <summary>
    /// Created in PlayConfetti. OnPayoffEnded only ends the effect; the object stays until
    /// OnDestroy destroys it.
    /// </summary>
    protected ConfettiMaker m_Confetti = null;

    /// <summary>
    /// Non-null while a special order hint is shown. Update suppresses the prompt countdown during
    /// that time.
    /// </summary>
    protected SpecialOrderHint m_SpecialOrderHint = null;

    /// <summary>
    /// Distinct item IDs added during this step. AddItem adds, RemoveItem removes, and OnNextStep
    /// clears the list after logging telemetry.
    /// </summary>
    protected List<string> m_ItemsForTelemetry = new List<string>();

    protected StepItemPositionner m_ItemPositionner = null;

    /// <summary>
    /// Returns null when there are no setups or no step. Otherwise the step's SceneSetupIndex must
    /// lie inside m_SceneSetups, or the array access throws.
    /// </summary>
    protected SceneSetup SceneSetup
    {
        get
        {
            if (m_SceneSetups == null || m_SceneSetups.Length == 0)
            {
                return null;
            }
            if (m_RecipeStep == null)
            {
                return null;
            }
            return m_SceneSetups[m_RecipeStep.SceneSetupIndex];
        }
    }

    /// <summary>
    /// Assigned from the "STEP" parameter in OnStepViewLoaded and cleared in OnDestroy after the
    /// DESTROY actions and the persistent-object unload have used it.
    /// </summary>
    protected T m_RecipeStep = null;

    protected eStepState m_StepState;

    /// <summary>
    /// m_HasPlayedConfetti stops a second confetti in the same step: both OnOutro and
    /// StartClosingSequence check it. m_IsPlayingConfetti drives the confetti timer in Update.
    /// </summary>
    protected bool m_HasPlayedConfetti = false;
    protected bool m_IsPlayingConfetti = false;
    protected bool m_IsSpecialOrderRequestHintOn = false;
    /// <summary>
    /// Set by PlayOutroVOs while subscribed to the VO controller's queue-end event. It holds back
    /// the confetti payoff in Update and tells OnDestroy to unsubscribe.
    /// </summary>
    protected bool m_PlayingOutroVOs = false;

    /// <summary>
    /// Seconds left before the next prompt VO. Zero means the prompt is paused, because Update only
    /// counts down while the value is positive.
    /// </summary>
    protected float m_CurrentTimeRemainingToPlayVOPrompt = 0.0f;

    /// <summary>
    /// Seconds since PlayConfetti began, compared against CONFETTI_DURATION.
    /// </summary>
    protected float m_ConfettiTimer = 0.0f;

    /// <summary>
    /// Taken from the "FROM" view parameter in OnViewLoaded and compared by IsPreviousViewMainMenu.
    /// </summary>
    protected string m_FromView = null;

    // Track this coroutine since we need to stop it if OnDestroy is called.
    private StoppableCoroutine m_WaitingForFlowCoroutine = null;


    /// <summary>
    /// Tells RecipeManager the recipe is loaded, then caches the StepItemPositionner that
    /// OnViewLoaded registers with and OnDestroy unregisters from.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        RecipeManager.Instance.RecipeLoaded();

        m_ItemPositionner = GetComponent<StepItemPositionner>();
    }


    /// <summary>
    /// Tears the step down in a set order. It stops the waiting coroutine, detaches from the
    /// positionner and the VO queue, and runs DESTROY actions. It then unloads the step's
    /// persistent objects while m_RecipeStep is still set, releases the tray and confetti, and
    /// finally ends the recipe if the step was exiting.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // If we have a waiting for flow coroutine, then we need to stop it.
        if (m_WaitingForFlowCoroutine != null)
        {
            m_WaitingForFlowCoroutine.Stop();
        }

        m_ItemPositionner.UnregisterObserver(this);
        m_ItemPositionner = null;

        if (m_PlayingOutroVOs)
        {
            BakingVOController.Instance.m_OnQueuedVOsEnded -= OnOutroVOsEnded;
            m_PlayingOutroVOs = false;
        }

        // The DESTROY actions must run before m_RecipeStep is cleared below, because
        // ExecuteActions reads the step's action list.
        if (m_RecipeStep != null && m_RecipeStep.Actions != null)
        {
            ExecuteActions(RecipeAction.eActionTime.DESTROY);
        }

        // Checks IsInstanceNull first so that no RecipeManager instance is requested when none
        // exists during teardown.
        if (RecipeManager.IsInstanceNull == false && m_RecipeStep != null)
        {
            RecipeManager.Instance.UnloadStepPersistentObjects(m_RecipeStep.StepIndex);
        }

        m_RecipeStep = null;
        m_SpecialOrderHint = null;

        if (m_TrayController != null)
        {
            m_TrayController.m_OnTrayOpenEvent -= OnTrayOpened;
            m_TrayController.m_OnTrayCloseEvent -= OnTrayClosed;
            m_TrayController = null;
        }

        if (m_Confetti != null)
        {
            m_Confetti.End();

            // DestroyImmediate removes the confetti object at once, rather than at the end of the
            // frame.
            DestroyImmediate(m_Confetti.gameObject);
            m_Confetti = null;
        }

        // Only an exiting step ends the recipe: the last step after OnNextStep, or a quit.
        if (m_StepState == eStepState.EXITING && RecipeManager.IsInstanceNull == false)
        {
            RecipeManager.EndRecipe();
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// A pause returns early, so both the prompt countdown and the confetti timer freeze. The
    /// prompt counts down only while the view is opened and no special order hint is showing.
    /// </summary>
    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        if (State == eStateId.OPENED && m_SpecialOrderHint == null)
        {
            // Prompt should not appear at the very beginning, let the player put the items down.
            if (m_RecipeStep != null && !string.IsNullOrEmpty(m_RecipeStep.CurrentPromptKey))
            {
                // Worked case with CurrentPromptTime 8: the timer falls from 8 while CanPlayVO
                // holds, plays the prompt at zero and restarts at 8. If another VO blocks playback
                // at 3 seconds left, the timer goes back to 8, so a prompt needs 8 uninterrupted
                // seconds.
                if (m_CurrentTimeRemainingToPlayVOPrompt > 0.0f)
                {
                    if (BakingVOController.Instance.CanPlayVO)
                    {
                        m_CurrentTimeRemainingToPlayVOPrompt -= Time.deltaTime;
                        if (m_CurrentTimeRemainingToPlayVOPrompt <= 0.0f)
                        {
                            m_CurrentTimeRemainingToPlayVOPrompt = m_RecipeStep.CurrentPromptTime;
                            PlayPromptVO(m_RecipeStep.CurrentPromptKey);
                        }
                    }
                    else
                    {
                        m_CurrentTimeRemainingToPlayVOPrompt = m_RecipeStep.CurrentPromptTime;
                    }
                }
            }
        }

        // OnPayoffEnded clears m_IsPlayingConfetti, so this fires once per confetti. While outro
        // VOs play it keeps waiting, and OnOutroVOsEnded advances the step instead.
        if (m_IsPlayingConfetti)
        {
            m_ConfettiTimer += Time.deltaTime;
            if (m_ConfettiTimer >= CONFETTI_DURATION && !m_PlayingOutroVOs)
            {
                OnPayoffEnded();
            }
        }
    }

    /// <summary>
    /// Records the source view before the base handler runs, then loads the step. It registers with
    /// the positionner last, so display and hide events reach OnNotify only once the step is
    /// loaded.
    /// </summary>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        if (parameters != null && parameters.ContainsKey("FROM") )
        {
            m_FromView = (string)parameters["FROM"];
        }
        base.OnViewLoaded(parameters);

        OnStepViewLoaded(parameters);

        m_ItemPositionner.RegisterObserver(this);
    }

    /// <summary>
    /// Handles the return-from-popup appliance check first, then resumes the game. A
    /// STEP_NAVIGATION_KEY parameter moves to the next or previous step or quits. Without that key,
    /// a SelectedAppliance parameter starts the step with that tool, music is restarted if silent,
    /// and the prompt countdown restarts.
    /// </summary>
    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        RecipeStepOnFocusGain();
        
        PauseManager.Instance.Resume();

        // m_Parameters comes from the View base. ContainsKey is called on it directly, so it must
        // be non-null here.
        Dictionary<string, object> _Parameters = m_Parameters;
        if (_Parameters.ContainsKey("STEP_NAVIGATION_KEY"))
        {
            string _NavigationType = (string)_Parameters["STEP_NAVIGATION_KEY"];
            switch (_NavigationType)
            {
                case "NEXT_STEP":
                    OnNextStep();
                    break;

                case "PREVIOUS_STEP":
                    OnPreviousStep();
                    break;

                case "QUIT_STEP":
                    OnQuit();
                    break;

                default:
                    break;
            }
        }
        else
        {
            if (_Parameters.ContainsKey("SelectedAppliance"))
            {
                InitAppliance(LoadApplianceTool((string)_Parameters["SelectedAppliance"]));
            }

            if (!AudioManager.Instance.IsPlayingMusic)
            {               
                AudioManager.Instance.PlayBackgroundTheme("Music_IG_Music", true);
            }
            
            // ResumePrompt restarts the countdown at the full prompt time, not at the time left
            // when focus was lost.
            if (m_RecipeStep != null && !string.IsNullOrEmpty(m_RecipeStep.CurrentPromptKey))
            {
                ResumePrompt();
            }
        }
    }   

    /// <summary>
    /// Returns true here, so the first-time-user-experience gate in ShowNextButton only hides the
    /// button in subclasses that override this.
    /// </summary>
    protected virtual bool HasCompletedSpecialOrderRequest()
    {
        return true;
    }

    /// <summary>
    /// Collects the RequestValue of every request on the first incomplete special order whose
    /// RequestType equals this step's SpecialOrderType. For example, type "Topping" with requests
    /// (Topping, Sprinkles), (Shape, Star) and (Topping, Cherry) gives ["Sprinkles", "Cherry"]. It
    /// returns null when the step has no type or no order is incomplete, and an empty list when
    /// nothing matches.
    /// </summary>
    protected List<string> GetSpecialOrderRequestValues()
    {
        RecipeStep _RecipeStep = m_RecipeStep as RecipeStep;
        if (string.IsNullOrEmpty(_RecipeStep.SpecialOrderType))
        {
            return null;
        }

        SpecialOrder _Order = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (_Order == null)
        {
            return null;
        }

        List<string> _RequestValues = new List<string>();

        foreach (SpecialOrderRequest _Request in _Order.Requests)
        {
            if (_Request.RequestType == _RecipeStep.SpecialOrderType)
            {
                _RequestValues.Add(_Request.RequestValue);
            }
        }

        return _RequestValues;
    }

    /// <summary>
    /// Only restricts items in first-time-user-experience recipes: it returns false when request
    /// values exist and itemID is not among them. A null or empty list accepts any item.
    /// </summary>
    protected bool SatisfiesFirstTimeUserExperienceSpecialOrderRequest(string itemID)
    {
        if (RecipeManager.Instance.Recipe.IsFirstTimeUserExperience)
        {
            List<string> _SpecialOrderRequestValues = GetSpecialOrderRequestValues();
            if (_SpecialOrderRequestValues != null && _SpecialOrderRequestValues.Count > 0)
            {
                if (!_SpecialOrderRequestValues.Contains(itemID))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// In a first-time-user-experience recipe the button stays hidden until
    /// HasCompletedSpecialOrderRequest is true. Otherwise the button is activated with its pulse
    /// hint started, and the tray's random pulse is switched off.
    /// </summary>
    public virtual void ShowNextButton()
    {
        if (RecipeManager.Instance.Recipe.IsFirstTimeUserExperience && !HasCompletedSpecialOrderRequest())
        {
            HideNextButton();
            return;
        }

        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(true);
            
            BakingPulseHint _PulseHint = m_NextButton.gameObject.GetComponent<BakingPulseHint>();
            if (_PulseHint != null)
            {
                _PulseHint.StartPulsing(true);
            }
        }

        if (m_TrayController != null)
        {
            m_TrayController.ShouldRandomPulse = false;
        }
    }

    public virtual void HideNextButton()
    {
        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(false);

            BakingPulseHint _PulseHint = m_NextButton.gameObject.GetComponent<BakingPulseHint>();
            if (_PulseHint != null)
            {
                _PulseHint.StopPulsing(true);
            }
        }
    }

    /// <summary>
    /// The order matters: persistent objects, the VO window, the tray and the scene setup must all
    /// exist before OnStepLoaded sets up the swap button, more-apps button, special order intro and
    /// upsell. m_RecipeStep must already be assigned.
    /// </summary>
    public virtual void LoadStep()
    {
        RecipeManager.Instance.LoadStepPersistantObject();

        SetupVOAnimation();

        LoadTray();

        LoadSceneSetups();

        OnStepLoaded();
    }

    /// <summary>
    /// Recomputes request accomplishment on the recipe's current special order and pushes it to the
    /// special order UI. AddItem, RemoveItem and OnStepFinish call it.
    /// </summary>
    protected virtual void UpdateSpecialOrderRequests()
    {
        SpecialOrder _SpecialOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;

        if (_SpecialOrder != null)
        {
            _SpecialOrder.UpdateRequestAccomplishment();
            OnUpdateSpecialOrderRequests(_SpecialOrder);
        }
    }

    /// <summary>
    /// The IsCompleted check lets an order be completed and passed to DynamicOrderManager only
    /// once, the first time all its requests are accomplished.
    /// </summary>
    protected virtual void UpdateSpecialOrderStatus()
    {
        SpecialOrder _SpecialOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
        if (_SpecialOrder != null && _SpecialOrder.IsAllRequestsAccomplished && !_SpecialOrder.IsCompleted)
        {
            _SpecialOrder.IsCompleted = true;
            OnUpdateSpecialOrderStatus(_SpecialOrder);
            RecipeManager.Instance.CompletedSpecialOrder = true;
        }
    }
 
    /// <summary>
    /// Checks the sources in order: next button, appliance swap button, appliance menu, then item
    /// positionner events. The first match wins.
    /// </summary>
    public override void OnNotify(ISubject subject, System.Object args)
    {
        base.OnNotify(subject, args);

        if (m_NextButton != null && m_NextButton.IsFired(subject, args))
        {
            UIButton _Button = subject as UIButton;
            eButtonId _ButtonId = (eButtonId)_Button.m_UIButtonID;

            switch (_ButtonId)
            {
                case eButtonId.NEXT_STEP:
                    OnStepFinish();
                    break;

                default:
                    break;
            }
        }
        else if (m_ApplianceToolSelectionButton != null && m_ApplianceToolSelectionButton.IsFired(subject, args))
        {
            SelectNextApplianceTool(m_CurrentApplianceTool);
        }
        else if (subject is ApplianceMenu)
        {
            // The appliance menu sends the chosen appliance name as a string, which loads that
            // tool and starts the step.
            InitAppliance(LoadApplianceTool((string)args));
        }
        else if (subject is StepItemPositionner &&
                 args is StepItemPositionner.eEvents)
        {
            switch ((StepItemPositionner.eEvents)args)
            {
            case StepItemPositionner.eEvents.ItemsDisplayed:
                OnDisplayCompleted();
                break;

            case StepItemPositionner.eEvents.ItemsHidden:
                OnHideCompleted();
                break;

            case StepItemPositionner.eEvents.ItemDisplayStarted:
                OnItemDisplayStarted();
                break;
            }
        }
    }

    /// <summary>
    /// Drops this step's ingredient from RecipeManager's persistent ingredients once the view has
    /// closed.
    /// </summary>
    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        DestroyPersistantIngredients();
    }

    /// <summary>
    /// Sets the flow node's context name before the base opens the view. For recipe "Cupcake" at
    /// step index 2 it becomes "Recipe.Cupcake.Step2", or "Recipe..Step2" when the recipe name is
    /// empty. Appliance selection then starts the step.
    /// </summary>
    protected override void OnViewOpened()
    {
        if (m_RecipeStep != null)
        {
            ViewNode _ViewNode = FlowManager.Instance.CurrentViewNode;
            string _RecipeName = string.Empty;
            if (RecipeManager.Instance.Recipe != null && string.IsNullOrEmpty(RecipeManager.Instance.Recipe.RecipeName) == false)
            {
                _RecipeName = RecipeManager.Instance.Recipe.RecipeName;
            }
            _ViewNode.ContextName = "Recipe." + _RecipeName + ".Step" + m_RecipeStep.StepIndex;
        }

        base.OnViewOpened();

        OnApplianceSelection();

        if (m_RecipeStep != null && m_RecipeStep.SaveItemsToDisk)
        {
            RecipeManager.Instance.SaveItemsToDisk();
        }
    }

    /// <summary>
    /// Does not call the base right away. It pauses the prompt and starts displaying items. The
    /// base opening runs later in OnDisplayCompleted, once the positionner reports ItemsDisplayed.
    /// </summary>
    protected override void StartOpeningSequence()
    {
        PausePrompt();

        m_ItemPositionner.DisplayItems();

        RecipeManager.Instance.OnStepOpening();
    }

    /// <summary>
    /// Always closes the tray first. Exiting uses the base closing. Going forward plays a payoff
    /// that ends in OnPayoffEnded. Going back tells the positionner about the step change directly.
    /// Other states do nothing further.
    /// </summary>
    protected override void StartClosingSequence()
    {
        if (m_TrayController != null)
        {
            m_TrayController.CloseTray();
        }

        if (m_StepState == eStepState.EXITING)
        {
            base.StartClosingSequence();
        }
        else
        {
            if (m_StepState == eStepState.GOING_TO_NEXT)
            {
                // Confetti comes first, unless it already played during the outro. Otherwise a
                // checkmark calls OnPayoffEnded when done, or OnPayoffEnded runs at once. On the
                // confetti path, Update calls it after CONFETTI_DURATION.
                if (m_RecipeStep.PlayConfettiOnSuccess && !m_HasPlayedConfetti)
                {
                    PlayConfetti();
                }
                else if(m_RecipeStep.ShowCheckmarkOnSuccess)
                {
                    BakingCommonFunctions.Instance.ShowCheckmark(Vector3.zero, OnPayoffEnded);
                }
                else
                {
                    OnPayoffEnded();
                }
            }
            else if (m_StepState == eStepState.GOING_TO_PREVIOUS)
            {
                m_ItemPositionner.OnStepChange(false);
            }
        }
    }
    
    /// <summary>
    /// Also pauses the next button's prompt animation while the view loses focus.
    /// </summary>
    protected override void StartFocusLosingSequence()
    {
        base.StartFocusLosingSequence();
        
        if (m_NextButton != null)
        {
            BakingPulseNextButtonAnimation _PulseNextButton = m_NextButton.GetComponent<BakingPulseNextButtonAnimation>();
            if (_PulseNextButton != null)
            {
                _PulseNextButton.PausePrompt();
            }
        }
    }

    /// <summary>
    /// The appliance may be null, for instance when RecipeManager has no tool by that name. The
    /// step starts either way.
    /// </summary>
    protected virtual void InitAppliance(ApplianceTool appliance)
    {
        m_CurrentApplianceTool = appliance;
        OnStepStarted();
    }

    /// <summary>
    /// Moves the step into PLAYING. It shows a special order hint when this step can advance the
    /// first incomplete order; otherwise it plays the intro VOs, which the hint path plays later
    /// through OnSpecialOrderHintHidden. It then arms the prompt countdown and shows the pause
    /// panel if the step wants one.
    /// </summary>
    protected virtual void OnStepStarted()
    {
        if (m_RecipeStep != null)
        {
            m_StepState = eStepState.PLAYING;

            SpecialOrder _Order = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
            List<SpecialOrderRequest> _Requests = new List<SpecialOrderRequest>();
            if (_Order != null)
            {
                _Order.UpdateRequestAccomplishment();
                _Requests = _Order.FindRequestsAccomplishable(m_RecipeStep as RecipeStep);
            }

            // A hint needs an incomplete order, at least one request this step can accomplish, and
            // IsPastRequestsAccomplished to be true for those requests.
            if (_Order != null && _Requests != null && _Order.IsPastRequestsAccomplished(_Requests) && _Requests.Count > 0)
            {
                DisplaySpecialOrderHint(_Order, _Requests);
            }
            else
            {
                PlayIntroVOs();
            }

            // Zero when the step has no prompt key, which keeps Update from ever counting down.
            m_CurrentTimeRemainingToPlayVOPrompt = string.IsNullOrEmpty(m_RecipeStep.CurrentPromptKey) ? 0.0f : m_RecipeStep.CurrentPromptTime;

            if (m_RecipeStep.ShowPausePanel())
            {
                BeginPausePanelStep(true);
            }
        }
    }

    /// <summary>
    /// Two or more appliances open the menu or reuse an earlier choice, exactly one is loaded
    /// directly, and none starts the step without a tool. The step's Appliances list must be
    /// non-null.
    /// </summary>
    protected virtual void OnApplianceSelection()
    {
        if (m_LoadApplianceOnViewOpened)
        {
            if (m_RecipeStep != null && m_RecipeStep.Appliances.Count >= 2)
            {
                LoadApplianceMenu();
            }
            else if (m_RecipeStep != null && m_RecipeStep.Appliances.Count == 1)
            {
                InitAppliance(LoadApplianceTool(m_RecipeStep.Appliances[0]));
            }
            else
            {
                OnStepStarted();
            }

        }
        else
        {
            OnStepStarted();
        }
    }

    /// <summary>
    /// While FlowManager is busy, it starts one retry coroutine and returns. Advancing happens only
    /// from PLAYING or STEP_CLOSING, so a repeated call after the state has moved to GOING_TO_NEXT
    /// or EXITING does nothing.
    /// </summary>
    protected virtual void OnNextStep()
    {
        if (FlowManager.Instance.IsBusy)
        {
            Debug.LogWarning("Recipe wanted to proceed to next step but Flow Manager was busy. Waiting For Flow Manager.");
            if (m_WaitingForFlowCoroutine == null)
            {        
                m_WaitingForFlowCoroutine = this.StartStoppableCoroutine(WaitForFlowManager());
            }
            return;            
        }
        
        if (m_StepState == eStepState.PLAYING || m_StepState == eStepState.STEP_CLOSING)
        {
            OnStepChanged();

            // EXITING on the last step makes StartClosingSequence use the base closing, and makes
            // OnDestroy end the recipe.
            if (RecipeManager.Instance.IsLastStep())
            {
                m_StepState = eStepState.EXITING;
            }
            else
            {
                m_StepState = eStepState.GOING_TO_NEXT;
            }
            
            if (m_TelemetryContext.TrackTelemetry && m_RecipeStep.TelemetryEnabled)
            {
                LogTelemetryEvents();
            }

            // Cleared so that the next step's telemetry starts from an empty item list.
            m_ItemsForTelemetry.Clear();

            RecipeManager.Instance.GoToNextStep();
        }
    }

    /// <summary>
    /// Polls once per frame until the flow manager is idle and the game is unpaused, then re-enters
    /// OnNextStep, which checks the step state again.
    /// </summary>
    protected IEnumerator WaitForFlowManager()
    {        
        while (FlowManager.Instance.IsBusy || PauseManager.Instance.IsPaused)
        {
            yield return null;
        }
        OnNextStep();
    }

    /// <summary>
    /// The step must be set, since TakeRecipePhoto is read without a check. The order is: state to
    /// STEP_CLOSING, hide the special order UI, update requests, stop inactivity objects, run END
    /// actions. When a photo is taken, the gallery saver calls OnOutro as its callback.
    /// </summary>
    protected virtual void OnStepFinish()
    {
        m_StepState = eStepState.STEP_CLOSING;
  
        OnFinish();

        UpdateSpecialOrderRequests();

        InactivityManager.Instance.StopAllInactivityObjects();

        InactivityManager.Instance.ClearList();
        if (m_RecipeStep != null && m_RecipeStep.Actions != null)
        {
            ExecuteActions(RecipeAction.eActionTime.END);
        }

        if (m_RecipeStep.TakeRecipePhoto)
        {
            RecipeGallerySaver.Instance.SaveToGallery(this, OnOutro);
        }
        else
        {
            OnOutro();
        }
    }

    /// <summary>
    /// With outro VOs, the next button is hidden and confetti plays only if VO audio is enabled.
    /// The step advances when the VO queue ends. Without outro VOs it advances at once.
    /// </summary>
    protected virtual void OnOutro()
    {
        if (m_RecipeStep != null && m_RecipeStep.OutroVOs != null && m_RecipeStep.OutroVOs.Count > 0)
        {
            HideNextButton();
            if (m_RecipeStep.PlayConfettiOnSuccess && !m_HasPlayedConfetti && AudioManager.Instance.IsVOEnabled)
            {
                PlayConfetti();
            }
            PlayOutroVOs();
        }
        else
        {
            OnNextStep();
        }
    }

    /// <summary>
    /// START actions run when the positionner begins displaying items, before DISPLAY_COMPLETED
    /// actions.
    /// </summary>
    protected virtual void OnItemDisplayStarted()
    {
        if (m_RecipeStep != null && m_RecipeStep.Actions != null)
        {
            ExecuteActions(RecipeAction.eActionTime.START);
        }
    }

    /// <summary>
    /// The state is set before RecipeManager goes back, so StartClosingSequence and OnHideCompleted
    /// take their previous-step branches when they run for this view.
    /// </summary>
    protected virtual void OnPreviousStep()
    {
        m_StepState = eStepState.GOING_TO_PREVIOUS;

        RecipeManager.Instance.GoToPreviousStep();

        OnStepChanged();
    }

    /// <summary>
    /// EXITING is set before ExitRecipe, so OnDestroy will call RecipeManager.EndRecipe.
    /// </summary>
    protected virtual void OnQuit()
    {
        if (AudioManager.IsInstanceNull == false)
        {
            AudioManager.Instance.StopMusic();
        }
        m_StepState = eStepState.EXITING;
        RecipeManager.Instance.ExitRecipe(true);
    }

    /// <summary>
    /// Shared by both directions of navigation: it hides the next button, stops and clears
    /// inactivity objects, and hides the pause panel for steps that show it.
    /// </summary>
    protected virtual void OnStepChanged()
    {
        HideNextButton();

        InactivityManager.Instance.StopAllInactivityObjects();

        InactivityManager.Instance.ClearList();

        if (m_RecipeStep != null && m_RecipeStep.ShowPausePanel())
        {
            BeginPausePanelStep(false);
        }
    }

    /// <summary>
    /// With SelectAppliance, the menu opens and the choice comes back through OnNotify or the
    /// SelectedAppliance parameter. Otherwise the appliance stored earlier for this ApplianceType
    /// in the recipe's SelectedAppliances is reused, with promo VOs when tool swapping is enabled.
    /// With neither, an error is logged and the step is not started here.
    /// </summary>
    protected virtual void LoadApplianceMenu()
    {
        if (m_RecipeStep.SelectAppliance)
        {
            Dictionary<string, object> _Datas = new Dictionary<string, object>();
            _Datas.Add("ApplianceList", m_RecipeStep.Appliances);
            _Datas.Add("ApplianceVOList", m_RecipeStep.PromoVOs);

            FlowManager.Instance.TriggerAction(APPLIANCE_MENU_ACTION, _Datas, null, LoadSceneMode.Additive);
        }
        else if (RecipeManager.Instance.Recipe.SelectedAppliances.ContainsKey(m_RecipeStep.ApplianceType))
        {
            string _ApplianceName = RecipeManager.Instance.Recipe.SelectedAppliances[m_RecipeStep.ApplianceType];
            InitAppliance(LoadApplianceTool(_ApplianceName));

            if(ConfigurationManager.Instance.GetBoolValue(APPLIANCE_TOOL_SWAPPING_KEY, false))
            {
                PlayPromoVOs();
            }
        }
        else
        {
            Debug.LogError("No appliance selected");
        }
    }

    /// <summary>
    /// Unused components are switched off before the step is assigned, using RecipeManager's
    /// current step. Arriving via PREVIOUS_STEP resets the step's added items and persistent
    /// ingredient before LoadStep runs again.
    /// </summary>
    protected virtual void OnStepViewLoaded(Dictionary<string, object> parameters)
    {
        if (m_NextButton != null)
        {
            m_NextButton.RegisterObserver(this);
            HideNextButton();
        }

        DeactivateUnusedComponentForStep();

        if (parameters.ContainsKey("STEP"))
        {
            m_RecipeStep = (T)parameters["STEP"];

            if (parameters.ContainsKey("STEP_NAVIGATION_KEY"))
            {
                string _NavigationKey = (string)parameters["STEP_NAVIGATION_KEY"];
                if (_NavigationKey == "PREVIOUS_STEP")
                {
                    Reset();
                }
            }

            LoadStep();
        }
        else
        {
            Debug.LogError(" Step key not found ");
        }
    }

    /// <summary>
    /// Undoes what the step collected: its added items, including their saved-list entries, and its
    /// persistent ingredient.
    /// </summary>
    protected virtual void Reset()
    {
        if (m_RecipeStep != null)
        {
            ClearAddedItems();
            DestroyPersistantIngredients();
        }
    }

    /// <summary>
    /// The two flags passed are true when the previous or the next step, respectively, does not use
    /// this item ID, or when there is no such step. The item is then registered so the positionner
    /// shows and hides it with the others.
    /// </summary>
    protected virtual void RegisterRecipeItem(RecipeItem recipeItem, Vector3 displayPosition, Vector3 displayScale, bool fromLeftSide = true, bool shouldMove = true)
    {
        bool _IsLeftStepUsingComponent = RecipeManager.Instance.GetPreviousRecipeStep() != null ? RecipeManager.Instance.GetPreviousRecipeStep().IsUsingComponent(recipeItem.ItemID) : false;
        bool _IsRightStepUsingComponent = RecipeManager.Instance.GetNextRecipeStep() != null ? RecipeManager.Instance.GetNextRecipeStep().IsUsingComponent(recipeItem.ItemID) : false;

        recipeItem.SetupRecipeItem(displayPosition, displayScale, fromLeftSide, !_IsLeftStepUsingComponent, !_IsRightStepUsingComponent, shouldMove);

        m_ItemPositionner.RegisterItem(recipeItem);
    }

    protected virtual void UnregisterRecipeItem(RecipeItem recipeItem)
    {
        m_ItemPositionner.UnregisterItem(recipeItem);
    }

    protected virtual void BeginPausePanelStep(bool showPauseButton)
    {
        if (showPauseButton)
        {
            BakingPausePanelController.Instance.Show();
        }
        else
        {
            BakingPausePanelController.Instance.Hide();
        }
    }

    /// <summary>
    /// Runs DISPLAY_COMPLETED actions, then finishes the opening sequence that StartOpeningSequence
    /// held back.
    /// </summary>
    protected virtual void OnDisplayCompleted()
    {
        if (m_RecipeStep != null && m_RecipeStep.Actions != null)
        {
            ExecuteActions(RecipeAction.eActionTime.DISPLAY_COMPLETED);
        }

        base.StartOpeningSequence();
    }

    /// <summary>
    /// When going back, the step's items are reset once hidden, and then the view closes.
    /// </summary>
    protected virtual void OnHideCompleted()
    {
        if (m_StepState == eStepState.GOING_TO_PREVIOUS)
        {
            Reset();
        }

        OnViewClosed();
    }

    /// <summary>
    /// Parents the hint to this view and gives it OnSpecialOrderHintHidden as its callback. If the
    /// prefab or its SpecialOrderHint component is missing, no hint is shown.
    /// </summary>
    protected virtual void DisplaySpecialOrderHint(SpecialOrder specialOrder, List<SpecialOrderRequest> requests)
    {
        m_SpecialOrderHint = null;
        GameObject _SpecialOrderHintPrefab = Resources.Load(SPECIAL_ORDER_PREFAB_PATH) as GameObject;

        if (_SpecialOrderHintPrefab != null)
        {
            GameObject _SpecialOrderHint = GameObject.Instantiate(_SpecialOrderHintPrefab) as GameObject;
            _SpecialOrderHint.transform.parent = transform;
            m_SpecialOrderHint = _SpecialOrderHint.GetComponent<SpecialOrderHint>();
            if (m_SpecialOrderHint != null)
            {
                m_SpecialOrderHint.DisplayHint(specialOrder, requests, OnSpecialOrderHintHidden);
            }
        }
    }

    /// <summary>
    /// Destroying the hint and clearing the field lets the prompt countdown in Update run again.
    /// The intro VOs, skipped in OnStepStarted, play now.
    /// </summary>
    protected virtual void OnSpecialOrderHintHidden(GameObject specialOrderItemObj)
    {
        if (m_SpecialOrderHint != null)
        {
            Destroy(m_SpecialOrderHint.gameObject);
            m_SpecialOrderHint = null;
        }

        PlayIntroVOs();
    }

    /// <summary>
    /// A tray is loaded only when the step has BakingTrayData, by its prefab name.
    /// </summary>
    protected virtual void LoadTray()
    {
        if (m_RecipeStep.BakingTrayData != null)
        {
            m_TrayController = RecipeAssetsLoader.LoadAssetItem<BakingTrayController>(m_RecipeStep.BakingTrayData.TrayPrefabName, "Tray");
            InitTray();
        }
    }

    /// <summary>
    /// Parents the tray to this view. The handlers added here are removed in OnDestroy.
    /// </summary>
    protected virtual void InitTray()
    {
        m_TrayController.transform.parent = transform;

        m_TrayController.m_OnTrayOpenEvent += OnTrayOpened;
        m_TrayController.m_OnTrayCloseEvent += OnTrayClosed;
    }

    /// <summary>
    /// Persistent tools keep their parent, while others are parented to this view. When the step
    /// selects appliances by type, the name is stored or overwritten in the recipe's
    /// SelectedAppliances, even if no tool was found. The result may be null.
    /// </summary>
    protected virtual ApplianceTool LoadApplianceTool(string applianceName)
    {
        ApplianceTool appliance = RecipeManager.Instance.GetTool(applianceName);
        if (appliance != null && !RecipeManager.Instance.IsPersistentTool(applianceName))
        {
            appliance.transform.parent = transform;
        }

        if (m_RecipeStep.SelectAppliance && !string.IsNullOrEmpty(m_RecipeStep.ApplianceType))
        {
            if (!RecipeManager.Instance.Recipe.SelectedAppliances.ContainsKey(m_RecipeStep.ApplianceType))
            {
                RecipeManager.Instance.Recipe.SelectedAppliances.Add(m_RecipeStep.ApplianceType, applianceName);
            }
            else
            {
                RecipeManager.Instance.Recipe.SelectedAppliances[m_RecipeStep.ApplianceType] = applianceName;
            }
        }

        return appliance;
    }

    protected bool IsPreviousViewMainMenu()
    {
        return !string.IsNullOrEmpty(m_FromView) && m_FromView.Equals("MAIN_MENU");
    }

    /// <summary>
    /// Only the "Ingredient" parameter counts. Its ingredient type is removed from RecipeManager's
    /// persistent ingredients, and a type that is absent is ignored.
    /// </summary>
    protected virtual void DestroyPersistantIngredients()
    {
        if (m_RecipeStep != null && m_RecipeStep.StepParameters != null)
        {
            foreach (string key in m_RecipeStep.StepParameters.Keys)
            {
                if (key == "Ingredient")
                {
                    string _IngredientType = ((RecipeIngredient)m_RecipeStep.StepParameters[key]).IngredientType;

                    if (RecipeManager.Instance.PersistantIngredients.ContainsKey(_IngredientType))
                    {
                        RecipeManager.Instance.PersistantIngredients.Remove(_IngredientType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks every component of the recipe and deactivates the item for each component key that the
    /// current recipe step does not list in StepComponents.
    /// </summary>
    protected virtual void DeactivateUnusedComponentForStep()
    {
        if (!RecipeManager.IsInstanceNull && RecipeManager.Instance.Recipe != null)
        {
            foreach (var _ComponentList in RecipeManager.Instance.Recipe.Components)
            {
                foreach (var _Component in _ComponentList.Value)
                {
                    if (!RecipeManager.Instance.GetCurrentRecipeStep().StepComponents.ContainsKey(_Component.Key))
                    {
                        RecipeItem _RecipeItem = RecipeManager.Instance.GetRecipeItem<RecipeItem>(_Component.Key, _ComponentList.Key);
                        if (_RecipeItem != null)
                        {
                            _RecipeItem.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs, in list order, each action whose ActionTime matches. This view fires START,
    /// DISPLAY_COMPLETED, END and DESTROY.
    /// </summary>
    protected virtual void ExecuteActions(RecipeAction.eActionTime actionTime)
    {
        if (m_RecipeStep != null && m_RecipeStep.Actions != null)
        {
            foreach (RecipeAction _Action in m_RecipeStep.Actions)
            {
                if (_Action.ActionTime == actionTime)
                {
                    ExecuteAction(_Action);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the item is not found or the ActionType is not one of Copy, Reset,
    /// UpdateState or Destroy. UpdateState always passes 0.
    /// </summary>
    protected virtual void ExecuteAction(RecipeAction action)
    {
        RecipeItem _RecipeItem = RecipeManager.Instance.GetRecipeItem(action.ItemID);

        if (_RecipeItem != null)
        {
            if (action.ActionType == "Copy")
            {
                _RecipeItem.Copy();
            }
            else if (action.ActionType == "Reset")
            {
                _RecipeItem.Reset();
            }
            else if (action.ActionType == "UpdateState")
            {
                _RecipeItem.UpdateState(0);
            }
            else if (action.ActionType == "Destroy")
            {
                DestroyItem(_RecipeItem);
            }
        }
    }

    protected virtual void DestroyItem(RecipeItem recipeItem)
    {
        RecipeManager.Instance.DestroyItem(recipeItem);
    }

    protected void SendEvent(string eventName, System.Object parameter = null)
    {
        if (m_RecipeStepListener != null)
        {
            m_RecipeStepListener.OnRecipeStepEvent<T>(this, m_RecipeStep, eventName, parameter);
        }
    }

    protected virtual void SetupVOAnimation()
    {
        if (m_DisplayVOAnimation)
        {
            BakingVOController.Instance.CreateWindow(true);
        }
        else
        {
            BakingVOController.Instance.RemoveWindow(true, true);
        }
    }

    /// <summary>
    /// Setting zero stops the countdown in Update until ResumePrompt or OnStepStarted arms it
    /// again.
    /// </summary>
    public virtual void PausePrompt()
    {
        m_CurrentTimeRemainingToPlayVOPrompt = 0.0f;
    }

    public virtual void ResumePrompt()
    {
        m_CurrentTimeRemainingToPlayVOPrompt = string.IsNullOrEmpty(m_RecipeStep.CurrentPromptKey) ? 0.0f : m_RecipeStep.CurrentPromptTime;
    }

    /// <summary>
    /// Plays one entry picked at random from the list under the key; the integer Random.Range
    /// excludes its upper bound. Returns false when the key is missing.
    /// </summary>
    public virtual bool PlayCustomVO(string customVOKey)
    {
        if (m_RecipeStep.CustomVOs.ContainsKey(customVOKey))
        {
            List<BakingVOController.sVOInfo> _CustomVOList = m_RecipeStep.CustomVOs[customVOKey];
            int listIndex = Random.Range(0, _CustomVOList.Count);

            BakingVOController.Instance.PlayVO(_CustomVOList[listIndex]);

            return true;
        }

        return false;
    }

    /// <summary>
    /// PlayCustomPrompt may claim the prompt through its ref flag. Otherwise a random prompt VO
    /// plays, and its incremented m_CurrentTimeIndex is written back into the list so the stored
    /// entry keeps it.
    /// </summary>
    public virtual bool PlayPromptVO(string promptVOKey)
    {
        bool _PlayCustomPrompt = false;
        PlayCustomPrompt(ref _PlayCustomPrompt, promptVOKey);

        if (!_PlayCustomPrompt && m_RecipeStep.PromptVOs.ContainsKey(promptVOKey))
        {
            List<BakingVOController.sVOInfo> _PromptVOList = m_RecipeStep.PromptVOs[promptVOKey];
            int listIndex = Random.Range(0, _PromptVOList.Count);

            BakingVOController.Instance.PlayVO(_PromptVOList[listIndex]);

            BakingVOController.sVOInfo vo = _PromptVOList[listIndex];
            vo.m_CurrentTimeIndex++;
            _PromptVOList[listIndex] = vo;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Queues one randomly chosen VO from each non-empty list, in list order.
    /// </summary>
    protected virtual void PlayIntroVOs()
    {
        foreach (var _VOList in m_RecipeStep.IntroVOs)
        {
            if (_VOList.Count > 0)
            {
                int _Index = UnityEngine.Random.Range(0, _VOList.Count);
                BakingVOController.Instance.PlayVO(_VOList[_Index]);
            }
        }
    }

    /// <summary>
    /// Runs only when automatic paid-tool selection is configured. The counter is static on
    /// RecipeManager, so it is shared across steps, and it cycles from 0 to the interval. With
    /// interval 2 it goes 0, 1, 2 (plays), then (2+1)%3 = 0, so promos play once every three calls.
    /// Interval 0 plays on every call. Promos also need no current tool, or a swap-button appliance
    /// that is locked or in a non-free pack.
    /// </summary>
    protected virtual void PlayPromoVOs()
    {
        if (ConfigurationManager.Instance.GetBoolValue(AUTO_SELECT_PAID_APPLIANCE_TOOL_KEY, false))
        {
            int _PromoVOPlayInterval = ConfigurationManager.Instance.GetIntValue(PROMO_VO_PLAY_INTERVAL_KEY, 0);
            if (RecipeManager.m_AppliancePromoVOPlayCounter == _PromoVOPlayInterval)
            {
                // Only play promo VO if the user wasn't just upsold to an appliance
                if ((null == m_CurrentApplianceTool) || 
                     (null != m_ApplianceToolSelectionButton && 
                      (!LockableItem.IsItemUnlocked(m_ApplianceToolSelectionButton.ApplianceName) ||
                       !PackDefinition.Instance.IsPackFree(PackDefinition.Instance.GetPackForItem(m_ApplianceToolSelectionButton.ApplianceName)))))
                {
                    foreach (var _VOList in m_RecipeStep.PromoVOs)
                    {
                        if (_VOList.Count > 0)
                        {
                            int _Index = UnityEngine.Random.Range(0, _VOList.Count);
                            BakingVOController.Instance.PlayVO(_VOList[_Index]);
                        }
                    }
                }
            }
            RecipeManager.m_AppliancePromoVOPlayCounter++;
            RecipeManager.m_AppliancePromoVOPlayCounter %= (_PromoVOPlayInterval + 1);
        }
    }

    /// <summary>
    /// Queues one VO per non-empty list, then listens for the queue's end so OnOutroVOsEnded can
    /// advance. The flag also holds back the confetti payoff in Update.
    /// </summary>
    protected virtual void PlayOutroVOs()
    {
        foreach (var _VOList in m_RecipeStep.OutroVOs)
        {
            if (_VOList.Count > 0)
            {
                int _Index = UnityEngine.Random.Range(0, _VOList.Count);
                BakingVOController.Instance.PlayVO(_VOList[_Index]);
            }
        }

        m_PlayingOutroVOs = (m_RecipeStep.OutroVOs.Count > 0);
        BakingVOController.Instance.m_OnQueuedVOsEnded += OnOutroVOsEnded;
    }

    /// <summary>
    /// Unsubscribes before advancing, so later queue ends do not call OnNextStep again.
    /// </summary>
    protected virtual void OnOutroVOsEnded()
    {
        m_PlayingOutroVOs = false;
        BakingVOController.Instance.m_OnQueuedVOsEnded -= OnOutroVOsEnded;
        OnNextStep();
    }

    /// <summary>
    /// Loads the confetti, closes the tray, starts the payoff sound with the step's music-mute
    /// choice, and restarts the timer. If the asset fails to load, the payoff ends immediately.
    /// </summary>
    protected virtual void PlayConfetti()
    {
        m_Confetti = RecipeAssetsLoader.LoadAssetItem<ConfettiMaker>("ConfettiMaker", "Confetti");
        if (m_TrayController != null)
        {
            m_TrayController.CloseTray();
        }

        if (m_Confetti != null)
        {
            m_Confetti.transform.parent = transform;
            m_Confetti.Begin();
            AudioManager.Instance.PlayShortPayoffSFX(m_RecipeStep.MuteMusicForConfetti);
            m_ConfettiTimer = 0.0f;

            m_IsPlayingConfetti = true;
            m_HasPlayedConfetti = true;
        }
        else
        {
            OnPayoffEnded();
        }
    }

    /// <summary>
    /// Ends the confetti effect and tells the positionner the step is changing forward.
    /// </summary>
    protected virtual void OnPayoffEnded()
    {
        if (m_Confetti != null)
        {
            m_Confetti.End();
        }

        m_IsPlayingConfetti = false;

        m_ItemPositionner.OnStepChange(true);
    }

    /// <summary>
    /// Deactivates every setup, then activates only the one at the step's SceneSetupIndex.
    /// </summary>
    protected virtual void LoadSceneSetups()
    {
        if (m_SceneSetups != null && m_RecipeStep != null)
        {
            // Deactivate all
            for (int i = 0; i < m_SceneSetups.Length; i++)
            {
                if (m_SceneSetups[i] != null)
                {
                    m_SceneSetups[i].gameObject.SetActive(false);
                }
            }
            // Activate just the one we want
            if (m_SceneSetups[m_RecipeStep.SceneSetupIndex] != null)
            {
                m_SceneSetups[m_RecipeStep.SceneSetupIndex].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// When the step saves items, the item is recorded under its StepNickName. Each item ID enters
    /// the telemetry list once. Special order requests are refreshed even when no step is set.
    /// </summary>
    protected virtual void AddItem(string item, float quantity = 1.0f)
    {
        if (m_RecipeStep != null)
        {
            if (m_RecipeStep.SaveItems)
            {
                RecipeManager.Instance.AddToSaveItemList(item, m_RecipeStep.StepNickName);
            }

            m_RecipeStep.AddItem(item, quantity);

            if (!string.IsNullOrEmpty(item) && !m_ItemsForTelemetry.Contains(item))
            {
                m_ItemsForTelemetry.Add(item);
            }

            SendEvent(ADD_ITEM_EVENT_NAME, item);
        }

        UpdateSpecialOrderRequests();
    }

    protected virtual void ClearAddedItems()
    {
        if (m_RecipeStep != null)
        {
            if (m_RecipeStep.SaveItems)
            {
                // The items cleared leave the recipe's saved items too, as RemoveItem takes them off.
                foreach (KeyValuePair<string, float> _Item in m_RecipeStep.AddedItems)
                {
                    // Removes one saved entry per loop pass: a quantity of 3 gives three removals,
                    // and 2.5 gives three passes (2.5, 1.5, 0.5).
                    for (float _Quantity = _Item.Value; _Quantity > 0.0f; _Quantity--)
                    {
                        RecipeManager.Instance.RemoveFromSaveItemList(_Item.Key, m_RecipeStep.StepNickName);
                    }
                }
            }
            m_RecipeStep.ClearAddedItems();
        }
    }

    /// <summary>
    /// Mirrors AddItem: it updates the saved list and the step, takes the item out of the telemetry
    /// list and refreshes special order requests.
    /// </summary>
    public void RemoveItem(string item, float quantity = 1.0f)
    {
        if (m_RecipeStep != null)
        {
            if (m_RecipeStep.SaveItems)
            {
                RecipeManager.Instance.RemoveFromSaveItemList(item, m_RecipeStep.StepNickName);
            }

            m_RecipeStep.RemoveItem(item, quantity);
            m_ItemsForTelemetry.Remove(item);
        }

        UpdateSpecialOrderRequests();
    }

    /// <summary>
    /// Hides the button when fewer than two appliances exist. Otherwise it shows the appliance
    /// after the given one, wrapping around. With [A, B, C] and current C, the index is (2+1)%3 =
    /// 0, so A.
    /// </summary>
    protected virtual void InitializeApplianceToolSelectionButton(ApplianceTool appliance)
    {
        if (m_ApplianceToolSelectionButton == null)
        {
            return;
        }
        if (m_RecipeStep.Appliances.Count < 2)
        {
            m_ApplianceToolSelectionButton.gameObject.SetActive(false);
            return;
        }
        if (appliance != null)
        {
            for (int i = 0; i < m_RecipeStep.Appliances.Count; i++)
            {
                if (m_RecipeStep.Appliances[i] == appliance.ItemID)
                {
                    int nextIndex = (i + 1) % m_RecipeStep.Appliances.Count;
                    string nextApplianceName = m_RecipeStep.Appliances[nextIndex];
                    m_ApplianceToolSelectionButton.SetVisual(nextApplianceName);
                }
            }
        }
    }

    /// <summary>
    /// The base only stores a non-null tool as current. A null tool leaves the current one in
    /// place.
    /// </summary>
    protected virtual void ReplaceAppliance(ApplianceTool appliance)
    {
        // NOTE: Virtual so that inherited recipes can have their own specific implementation for what to do when the appliance button is tapped.
        if (appliance != null)
        {
            m_CurrentApplianceTool = appliance;
        }
    }

    /// <summary>
    /// Cycles to the appliance after the current one. IndexOf gives -1 for an unknown ID, which
    /// makes (−1+1)%Count = 0, the first appliance. The new tool replaces the current one and
    /// updates the swap button.
    /// </summary>
    protected virtual void SelectNextApplianceTool(ApplianceTool appliance)
    {
        if (appliance == null)
        {
            Debug.LogError("ApplianceTool is null.", gameObject);
            return;
        }
        if (string.IsNullOrEmpty(appliance.ItemID))
        {
            Debug.LogError("ApplianceTool item ID is null or empty.", gameObject);
            return;
        }

        int currentIndex = m_RecipeStep.Appliances.IndexOf(appliance.ItemID);
        int nextIndex = (currentIndex + 1) % m_RecipeStep.Appliances.Count;
        string nextApplianceToolName = m_RecipeStep.Appliances[nextIndex];
        if (!string.IsNullOrEmpty(nextApplianceToolName))
        {
            ApplianceTool newApplianceTool = LoadApplianceTool(nextApplianceToolName);
            if (newApplianceTool != null)
            {
                ReplaceAppliance(newApplianceTool);
                InitializeApplianceToolSelectionButton(newApplianceTool);
            }
        }
    }

    protected virtual void HideApplianceSelectionButton()
    {
        if (m_ApplianceToolSelectionButton != null)
        {
            m_ApplianceToolSelectionButton.gameObject.SetActive(false);
        }
    }

    protected virtual void ShowApplianceSelectionButton()
    {
        if (m_ApplianceToolSelectionButton != null)
        {
            m_ApplianceToolSelectionButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each event takes the current context's name. It logs one event for the chosen appliance and
    /// one per distinct item added.
    /// </summary>
    private void LogTelemetryEvents()
    {
        TelemetryContext _Context = SingletonComponent<AlraRa>.Instance.GetCurrentContext();
        if (_Context != null)
        {
            if (m_CurrentApplianceTool != null)
            {
                TelemetryEvent _ApplianceSelected = new TelemetryEvent(_Context.ContextName);
                _ApplianceSelected.AddParameter(TELEMETRY_SELECTED_APPLIANCE_KEY, m_CurrentApplianceTool.ItemID);
                _Context.AddEvent(_ApplianceSelected);
            }

            foreach (string item in m_ItemsForTelemetry)
            {
                TelemetryEvent _ItemSelected = new TelemetryEvent(_Context.ContextName);
                _ItemSelected.AddParameter(TELEMETRY_ITEM_SELECTED, item);
                _Context.AddEvent(_ItemSelected);
            }

            // Log an event even if this step has no items selected
            if (m_ItemsForTelemetry.Count == 0 && m_CurrentApplianceTool == null)
            {
                TelemetryEvent _OnlyEvent = new TelemetryEvent(_Context.ContextName);
                _Context.AddEvent(_OnlyEvent);
            }
        }
    }
    
    #region Called From OnStepLoaded

    /// <summary>
    /// The swap button is set up, and possibly destroyed, before the upsell coroutine starts. The
    /// special order UI intro gets the count of requests this step can accomplish.
    /// </summary>
    private void OnStepLoaded()
    {
        ConfigureApplianceSwapButton();
        InitializeMoreAppsButton();

        SpecialOrder _SpecialOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
        if (_SpecialOrder != null)
        {
            int missionCount = _SpecialOrder.FindRequestsAccomplishable(m_RecipeStep as RecipeStep).Count;
            SpecialOrderUIController.Instance.SpecialOrderUI.PlayIntro(missionCount);
        }

        CallApplianceUpsellCoroutine();
    }
    #endregion

    #region Called From OnUpdateSpecialOrderRequests()
    private void OnUpdateSpecialOrderRequests(SpecialOrder specialOrder)
    {
        SpecialOrderUIController.Instance.SpecialOrderUI.UpdateRequests(specialOrder);
    }
    #endregion

    #region Called From OnUpdateSpecialOrderStatus()
    private void OnUpdateSpecialOrderStatus(SpecialOrder specialOrder)
    {
        DynamicOrderManager.Instance.CompleteOrder(specialOrder);
    }
    #endregion

    #region Called From PlayCustomPrompt()
    private void PlayCustomPrompt(ref bool playCustomPrompt, string currentPrompt)
    {
        // no impl
    }
    #endregion

    private void OnTrayOpened()
    {
    }

    private void OnTrayClosed()
    {
    }

    /// <summary>
    /// Hides the special order UI at once when the step finishes, before requests are updated.
    /// </summary>
    private void OnFinish()
    {
        SpecialOrderUIController.Instance.SpecialOrderUI.HideImmediately();
    }

    #region Called from Focus Gain

    /// <summary>
    /// Applies only when returning from the info popup without a navigation key. The FROM value is
    /// compared with Equals as an object.
    /// </summary>
    void RecipeStepOnFocusGain()
    {
        // Back From Info panel
        Dictionary<string, object> _Parameters = m_Parameters;
        if (!_Parameters.ContainsKey("STEP_NAVIGATION_KEY") && _Parameters.ContainsKey("FROM") && _Parameters["FROM"].Equals("INFO_POPUP"))
        {
            // Switch to the next appliance tool if it was unlocked from the info popup
            SelectNextApplianceToolIfUnlocked(m_CurrentApplianceTool);
            CallApplianceUpsellCoroutine();
        }
    }

    /// <summary>
    /// Like SelectNextApplianceTool, but it switches only when automatic paid-tool selection is
    /// configured and the next tool's pack is non-empty and unlocked according to
    /// NorleRiaLockableItem.
    /// </summary>
    protected virtual void SelectNextApplianceToolIfUnlocked(ApplianceTool appliance)
    {
        if (appliance == null)
        {
            Debug.LogError("ApplianceTool is null.", gameObject);
            return;
        }
        if (string.IsNullOrEmpty(appliance.ItemID))
        {
            Debug.LogError("ApplianceTool item ID is null or empty.", gameObject);
            return;
        }

        if (ConfigurationManager.Instance.GetBoolValue(AUTO_SELECT_PAID_APPLIANCE_TOOL_KEY, false))
        {
            // Get the next appliance in the list and check if it's unlocked. If so, change the current appliance to it
            int currentIndex = m_RecipeStep.Appliances.IndexOf(appliance.ItemID);
            int nextIndex = (currentIndex + 1) % m_RecipeStep.Appliances.Count;
            string nextApplianceToolName = m_RecipeStep.Appliances[nextIndex];
            if (!string.IsNullOrEmpty(nextApplianceToolName))
            {
                string nextApplianceToolPack = PackDefinition.Instance.GetPackForItem(nextApplianceToolName);
                if (!string.IsNullOrEmpty(nextApplianceToolPack) && NorleRiaLockableItem.IsPackUnlocked(nextApplianceToolPack))
                {
                    ApplianceTool newApplianceTool = LoadApplianceTool(nextApplianceToolName);
                    if (newApplianceTool != null)
                    {
                        ReplaceAppliance(newApplianceTool);
                        InitializeApplianceToolSelectionButton(newApplianceTool);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the more-apps button for steps that allow it, and hides it otherwise.
    /// </summary>
    private void InitializeMoreAppsButton()
    {
        if (m_RecipeStep != null && m_RecipeStep.CanShowMoreApps)
        {
            MoreAppsManager.Instance.ShowMoreAppsButton(MORE_APPS_LOCATION, MORE_APPS_BUTTON_PREFAB_PATH);
        }
        else
        {
            MoreAppsManager.Instance.HideMoreAppsButton();
        }
    }

    /// <summary>
    /// When tool swapping is disabled, the button is destroyed and the field nulled, so all later
    /// swap-button code skips it.
    /// </summary>
    private void ConfigureApplianceSwapButton()
    {
        if (m_ApplianceToolSelectionButton != null)
        {
            bool _IsToolSwappingEnabled = ConfigurationManager.Instance.GetBoolValue(APPLIANCE_TOOL_SWAPPING_KEY, false);
            if (!_IsToolSwappingEnabled)
            {
                Destroy(m_ApplianceToolSelectionButton.gameObject);
                m_ApplianceToolSelectionButton = null;
            }
        }
    }
    #endregion

    #region Upsell

    /// <summary>
    /// Looks at the appliance after the current one, wrapping as in SelectNextApplianceTool. The
    /// upsell shows only when that appliance belongs to a non-empty pack that is still locked.
    /// </summary>
    private void UpsellPaidToolIfLocked()
    {
        if (m_CurrentApplianceTool == null)
        {
            return;
        }

        // Get the next appliance in the list and check if it's unlocked. If not, show the upsell
        int currentIndex = m_RecipeStep.Appliances.IndexOf(m_CurrentApplianceTool.ItemID);
        int nextIndex = (currentIndex + 1) % m_RecipeStep.Appliances.Count;
        string nextApplianceToolName = m_RecipeStep.Appliances[nextIndex];
        if (!string.IsNullOrEmpty(nextApplianceToolName))
        {
            string nextApplianceToolPack = PackDefinition.Instance.GetPackForItem(nextApplianceToolName);
            if (!string.IsNullOrEmpty(nextApplianceToolPack) && !NorleRiaLockableItem.IsPackUnlocked(nextApplianceToolPack))
            {
                ApplianceUpsellController.Instance.Upsell();
            }
        }
    }

    /// <summary>
    /// At most one upsell coroutine is tracked at a time.
    /// </summary>
    private StoppableCoroutine m_ApplianceUpsellCoroutine;

    /// <summary>
    /// Stops any earlier upsell coroutine before starting a new one, and runs only with tool
    /// swapping enabled outside the first-time user experience.
    /// </summary>
    private void CallApplianceUpsellCoroutine()
    {
        if (ConfigurationManager.Instance.GetBoolValue(APPLIANCE_TOOL_SWAPPING_KEY, false) && RecipeManager.Instance.Recipe.IsFirstTimeUserExperience == false)
        {
            if (m_ApplianceUpsellCoroutine != null)
            {
                m_ApplianceUpsellCoroutine.Stop();
            }
            m_ApplianceUpsellCoroutine = this.StartStoppableCoroutine(StartUpsell());
        }
    }

    /// <summary>
    /// Waits frame by frame until the view is opened, then skips the upsell when the recipe's
    /// current special order has requests this step can accomplish.
    /// </summary>
    private IEnumerator StartUpsell()
    {
        while (State != eStateId.OPENED)
        {
            yield return null;
        }

        bool stepHasSpecialOrder = false;
        SpecialOrder recipeSpecialOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
        if (recipeSpecialOrder != null && recipeSpecialOrder.FindRequestsAccomplishable(m_RecipeStep as RecipeStep).Count > 0)
        {
            stepHasSpecialOrder = true;
        }

        // Only upsell the paid appliance tool when this step has no special order request
        if (!stepHasSpecialOrder)
        {
            UpsellPaidToolIfLocked();
        }
    }

    #endregion
}
