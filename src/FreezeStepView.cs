/*
 * Runs the freezing step. The dessert is fetched by its target tag and hidden while the view
 * loads, then parented into the freezer, scaled to fit and handed to it. The view observes the
 * freezer. A true result moves to the next step, and a false one starts a timer in Update; when it
 * runs out, a flash plays and Reset restores the freezer with the same dessert. State and tap
 * results are forwarded as step events. Once hidden, the view hands the dessert back to the recipe
 * manager.
 */
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.UI;
using TelraTia.Extensions;

public class FreezeRecipeStep : RecipeStep {
	public FreezeRecipeStep(SecurityElement child) : base(child) { }
}

public class FreezeStepView : FreezeStepView<FreezeRecipeStep>
{

}

public class FreezeStepView<T> : RecipeStepView<T> where T : FreezeRecipeStep
{

    #region events

    public const string EVENT_FREEZER_FAIL = "FREEZER_FAIL";
    public const string EVENT_FREEZER_FREEZING = "FREEZER_FREEZING";
    public const string EVENT_FREEZER_SUCCESS = "FREEZER_SUCCESS";
    public const string EVENT_FREEZER_TAP = "FREEZER_TAP";

    #endregion

    public const string PROMPT_FREEZER = "PROMPT_FREEZER";
    public const string PROMPT_FREEZER_BASIC = "PROMPT_FREEZER_BASIC"; //non-improved version
    public const string PROMPT_FREEZER_ENHANCED = "PROMPT_FREEZER_ENHANCED"; //improved version


    /// <summary>
    /// The largest share of the freezer's dessert space, per axis, that the dessert may fill before
    /// RescaleDessert shrinks it.
    /// </summary>
    protected const float DESSERT_RESCALING_THRESHOLD = 0.9f;
    /// <summary>
    /// Seconds between a failed freeze and the reset flash; Update counts them down.
    /// </summary>
    protected const float WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON = 1f;

    protected const string DEFAULT_TARGET_TAG = "TargetItem";

    #region Properties

    public Freezer SelectedFreezer{ get { return m_SelectedAppliance; } }

    public Freezer      m_SelectedAppliance;
    public BakingFlash m_FlashAnimation;

    protected RecipeItem m_FreezingItem;

    protected float m_ResetTimer;

    #endregion

    #region Variables

    /// <summary>
    /// Set on the first failure so that repeated false results don't restart the timer; Reset
    /// clears it.
    /// </summary>
    private bool m_FailEventSent = false;
    #endregion

    #region MonoBehaviour
    protected override void OnDestroy() {
        base.OnDestroy();

        m_FreezingItem = null;

        if (null != m_SelectedAppliance) {
            m_SelectedAppliance.UnregisterObserver(this);
        }
        m_SelectedAppliance = null;
    }

    protected override void Update() {
        base.Update();
		// While the game is paused the countdown stops, so the reset flash waits for it to resume.
		if (PauseManager.Instance.IsPaused) {
			return;
		}

        //looking for the wait time before showing the reset button
        if (m_ResetTimer > 0) {
            m_ResetTimer -= Time.deltaTime;
            if (m_ResetTimer <= 0f) {
                StartReset();
            }
        }
    }
    #endregion

    #region DialogListner Interface
    public override void OnNotify(ISubject subject, object args) {
        base.OnNotify(subject, args);

        // Only the selected freezer is heard. A bool result moves on or starts the failure
        // countdown, a SUCCESS or FAIL state hides the selection button and sends the matching
        // event, and a TAP action is forwarded with the freezer attached.
        if (subject == m_SelectedAppliance) {
            if (args is bool) {
                if ((bool)args) {
                    OnSuccess();
                } else {
                    OnFail();
                }
            } else if (args is PushButtonApplianceTool.eState) {
                switch ((PushButtonApplianceTool.eState)args) {
                    case PushButtonApplianceTool.eState.SUCCESS:
                        HideApplianceSelectionButton();
                        SendEvent(EVENT_FREEZER_SUCCESS);
                        break;
                    case PushButtonApplianceTool.eState.FAIL:
                        HideApplianceSelectionButton();
                        SendEvent(EVENT_FREEZER_FAIL);
                        break;
                    default:
                        break;
                }
            } else if (args is PushButtonApplianceTool.eActionEvent) {
                switch ((PushButtonApplianceTool.eActionEvent)args) {
                    case PushButtonApplianceTool.eActionEvent.TAP:
                        SendEvent(EVENT_FREEZER_TAP, m_SelectedAppliance);
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion

    #region StepView functions

    //method called when the step view has been instantiated.
    protected override void OnStepViewLoaded(Dictionary<string, object> parameters) {
        base.OnStepViewLoaded(parameters);

        // Finds the item this step works on through the component id tagged TargetItem in the
        // current recipe step, and keeps it hidden until a freezer holds it.
        m_FreezingItem = RecipeManager.Instance.GetRecipeItem(RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(DEFAULT_TARGET_TAG));

        if (null != m_FreezingItem) {
            m_FreezingItem.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// The dessert is reparented to this view first, so destroying the old freezer does not destroy
    /// the dessert along with its child objects. The new freezer is then observed, given the
    /// dessert and announced with FREEZER_FREEZING. Any other appliance type reaches only the base
    /// call.
    /// </summary>
    protected override void InitAppliance(ApplianceTool appliance) {
        if (null != appliance && appliance is Freezer) {
            if (null != m_FreezingItem) {
                m_FreezingItem.transform.parent = transform;
            }
            if (null != m_SelectedAppliance) {
                m_SelectedAppliance.UnregisterObserver(this);
                Destroy(m_SelectedAppliance.gameObject);
            }
            m_SelectedAppliance = appliance as Freezer;
            if (null != m_SelectedAppliance) {
                m_SelectedAppliance.RegisterObserver(this);

                m_SelectedAppliance.transform.parent = transform;

                SetDessert();

                m_SelectedAppliance.Init(m_FreezingItem);

                SendEvent(EVENT_FREEZER_FREEZING);
            }
            InitializeApplianceToolSelectionButton(appliance);
            PlayApplianceVOs(appliance);
        }

        base.InitAppliance(appliance);
    }

    protected override void ReplaceAppliance(ApplianceTool appliance) {
        base.ReplaceAppliance(appliance);
        InitAppliance(appliance);
    }

    //called when the step view has been closed by clicking on hte on/next button, and the step view is closed (m_Status == eStateId.CLOSED)
    protected override void OnHideCompleted() {
        base.OnHideCompleted();
        if (null != m_FreezingItem) {
            m_FreezingItem.transform.SetParent(RecipeManager.Instance.transform);
        }
    }
    #endregion

    #region Utilities
    protected virtual void SetDessert() {
        if (null != m_FreezingItem) {
            // Zeroing the local transform makes the dessert sit at the anchor's origin and scale
            // before any fitting, with its shadow off inside the freezer.
            m_FreezingItem.transform.parent = m_SelectedAppliance.DessertAnchor;
            m_FreezingItem.transform.localPosition = Vector3.zero;
            m_FreezingItem.transform.localEulerAngles = Vector3.zero;
            m_FreezingItem.transform.localScale = Vector3.one;
            m_FreezingItem.gameObject.SetActive(true);
            m_FreezingItem.DesactivateShadow();

            RescaleDessert();
        }
    }

    /// <summary>
    /// Fits the dessert's DraggingZone collider inside the freezer's DessertSpace, checking width
    /// first and then the height left after that, keeping the smaller factor. For example, with a space 10 wide and a dessert
    /// 12 wide, the limit is 9 and the scale becomes 9/12 = 0.75. The dessert is then shifted down
    /// by the gap between its collider's bottom and the space's bottom. Without a DraggingZone
    /// child, nothing changes.
    /// </summary>
    protected virtual void RescaleDessert() {
        Transform dessertZone = m_FreezingItem.transform.Find("DraggingZone");
        if (null != dessertZone) {
            //first find if the dessert needs to be recalled
            float scaleFactor = 0;
            if (dessertZone.GetComponent<Collider>().bounds.size.x > m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD) {
                scaleFactor = (m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD) / dessertZone.GetComponent<Collider>().bounds.size.x;
            }
            if (dessertZone.GetComponent<Collider>().bounds.size.y * (0 != scaleFactor ? scaleFactor : 1f) > m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD) {
                scaleFactor = (m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD) / dessertZone.GetComponent<Collider>().bounds.size.y;
            }

            //if rescaledfactor is not 0, resizing the dessert
            if (0 != scaleFactor) {
                m_FreezingItem.transform.localScale *= scaleFactor;

                float offsetY = dessertZone.GetComponent<Collider>().bounds.min.y - m_SelectedAppliance.DessertSpace.bounds.min.y;

                m_FreezingItem.transform.localPosition = new Vector3(m_FreezingItem.transform.localPosition.x, m_FreezingItem.transform.localPosition.y - offsetY, m_FreezingItem.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Puts the freezer back to its start state with the same dessert, shows the selection button
    /// again and re-arms the one-time failure timer.
    /// </summary>
    protected override void Reset() {
        base.Reset();

        if (null != m_SelectedAppliance) {
            m_SelectedAppliance.Reset();

            m_SelectedAppliance.Init(m_FreezingItem);
        }

        ShowApplianceSelectionButton();

        m_FailEventSent = false;
    }

    /// <summary>
    /// Reset is handed to the flash to call; with no flash assigned, nothing resets after a
    /// failure.
    /// </summary>
    protected virtual void StartReset() {
        if (null != m_FlashAnimation) {
            m_FlashAnimation.Play(Reset);
        }
    }

    protected virtual void OnFail() {
        if (!m_FailEventSent) {
            m_ResetTimer = WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON;
            m_FailEventSent = true;
        }
    }

    protected virtual void OnSuccess() {
        OnNextStep();
    }

    /// <summary>
    /// When the step defines both keys, the basic or enhanced prompt is chosen by freezer type;
    /// ImprovedFreezer is checked first because it is also a Freezer. Otherwise the single
    /// PROMPT_FREEZER key is used if present, or the key is left as it was.
    /// </summary>
    private void PlayApplianceVOs(ApplianceTool appliance) {
        if (m_RecipeStep.PromptVOs.ContainsKey(PROMPT_FREEZER_BASIC) && m_RecipeStep.PromptVOs.ContainsKey(PROMPT_FREEZER_ENHANCED)) {
            if (appliance is ImprovedFreezer) {
                m_RecipeStep.CurrentPromptKey = PROMPT_FREEZER_ENHANCED;
            } else if (appliance is Freezer) {
                m_RecipeStep.CurrentPromptKey = PROMPT_FREEZER_BASIC;
            }
        } else if (m_RecipeStep.PromptVOs.ContainsKey(PROMPT_FREEZER)) {
            m_RecipeStep.CurrentPromptKey = PROMPT_FREEZER;
        }
    }
    #endregion
}
