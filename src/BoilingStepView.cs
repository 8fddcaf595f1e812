/*
 * Runs the boiling step. On load it takes the step's bowl from RecipeManager and hides it. When a
 * Boiler appliance is initialised, the bowl is placed in the boiler's dessert anchor, scaled to
 * fit, and the view starts observing the boiler. A true result from the boiler moves on to the
 * next step, while a false result starts a one-second timer after which the boiler is reset and
 * re-initialised for another try. State and tap notifications are forwarded as step events. Only
 * one boiler is kept: a new one replaces the previous one and destroys it.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// Boiling step view.
/// </summary>
public class BoilingStepView : BoilingStepView<BoilingRecipeStep>
{
}

/// <summary>
/// Boiling step view.
/// </summary>
public class BoilingStepView<T> : RecipeStepView<T> where T : BoilingRecipeStep
{
    #region Constants

    /// <summary>
    /// Defines the percentage of the original size of the child elements where to rescale the parent when they are too big for it.
    /// </summary>
    protected const float DESSERT_RESCALING_THRESHOLD = 0.9f;

    /// <summary>
    /// Wait time in seconds that the step waits until the reset button is shown, so the animation is finished and the maximum wield of the boil animation (from 0 to 1) is shown.
    /// </summary>
    protected const float WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON = 1.0f;

    /// <summary>
    /// Event triggered when the Boiler fails.
    /// </summary>
    public const string EVENT_BOILER_FAIL = "BOILER_FAIL";

    /// <summary>
    /// Event triggered when the Boiler starts failing (overburnt).
    /// </summary>
    public const string EVENT_BOILER_OVERBURN = "BOILER_OVERBURN";

    /// <summary>
    /// Event triggered when the Boiler succeeds.
    /// </summary>
    public const string EVENT_BOILER_SUCCESS = "BOILER_SUCCESS";

    /// <summary>
    /// Event triggered when the Boiler is tapped on.
    /// </summary>
    public const string EVENT_BOILER_TAP = "BOILER_TAP";

    #endregion

    #region Serialized private data fields

    public BakingFlash m_FlashAnimation;

    #endregion

    #region RecipeStepView overriden methods

    /// <summary>
    /// Called when the recipe step is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // References are dropped and observation is stopped so the boiler no longer notifies a
        // destroyed view.
        m_BoilingItem = null;

        if (m_SelectedAppliance != null)
        {
            m_SelectedAppliance.UnregisterObserver(this);
        }

        m_SelectedAppliance = null;
    }

    /// <summary>
    /// Counts down the reset timer and resets the step when it runs out.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Avoid updating when the game is paused.
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }

        // Only OnFail arms this timer, and a value of 0 means it is idle. Because of the pause
        // check above, the countdown freezes while the game is paused.
        if (m_ResetTimer > 0.0f)
        {
            m_ResetTimer -= Time.deltaTime;
            if (m_ResetTimer <= 0.0f)
            {
                Reset();
            }
        }
    }

    #endregion

    #region ISubjectObserver overriden methods

    /// <summary>
    /// Called when any of the subjects we are observing calls NotifyObservers() 
    /// </summary>
    /// <param name="subject">
    /// The Subject that contains the reference to this observer. Use for interrogation.
    /// </param>
    /// <param name="args">Additional information sent by the Subject.</param>
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Notifications from any other subject are left to the base class.
        if (subject == m_SelectedAppliance)
        {
            if (args is bool)
            {
                // A bool payload is the boiler's final result: true means success and false means
                // failure.
                if ((bool)args ==  true)
                {
                    OnSuccess();
                }
                else
                {
                    OnFail();
                }
            }
            else if (args is PushButtonApplianceTool.eState)
            {
                switch ((PushButtonApplianceTool.eState)args)
                {
                    case PushButtonApplianceTool.eState.SUCCESS:
                        SendEvent(EVENT_BOILER_SUCCESS, null);
                        break;
                    case PushButtonApplianceTool.eState.FAIL:
                        SendEvent(EVENT_BOILER_FAIL, null);
                        break;
                }
            }
            else if (args is PushButtonApplianceTool.eActionEvent)
            {
                switch ((PushButtonApplianceTool.eActionEvent)args)
                {
                    case PushButtonApplianceTool.eActionEvent.TAP:
                        // The tap event carries the boiler as its parameter.
                        SendEvent(EVENT_BOILER_TAP, m_SelectedAppliance);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Called when open is complete.
    /// </summary>
    protected override void OnStepViewLoaded(Dictionary<string, object> parameters)
    { 
        base.OnStepViewLoaded(parameters);

        // Link internal RecipeStep variable to the newly created RecipeItem
        m_BoilingItem = RecipeManager.Instance.BowlsInRecipe[RecipeManager.Instance.GetCurrentRecipeStep().RecipeStepBowl()];

        // The bowl stays hidden until SetDessert places it inside the boiler and shows it.
        if (m_BoilingItem != null)
        {
            m_BoilingItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Inits the appliance tools.
    /// </summary>
    /// <param name="appliance">Appliance.</param>
    protected override void InitAppliance(ApplianceTool appliance)
    {
        // Appliances that are not a Boiler skip this block and go straight to the base handling.
        if (appliance != null && appliance is Boiler)
        {
            if (m_BoilingItem != null)
            {
                // The bowl is reparented to this view first, which takes it out of any previous
                // boiler's anchor before that boiler is destroyed below.
                m_BoilingItem.transform.parent = this.transform;
            }

            if (m_SelectedAppliance != null)
            {
                m_SelectedAppliance.UnregisterObserver(this);
                Destroy(m_SelectedAppliance.gameObject);
            }

            m_SelectedAppliance = appliance as Boiler;

            if (m_SelectedAppliance != null && m_BoilingItem != null)
            {
                m_SelectedAppliance.RegisterObserver(this);
                m_SelectedAppliance.transform.parent = this.transform;

                // The bowl is placed before Init, so the boiler is initialised with the bowl
                // already in its anchor.
                SetDessert();
                m_SelectedAppliance.Init(m_BoilingItem);

                // Sent every time a boiler is accepted and initialised.
                SendEvent(EVENT_BOILER_OVERBURN);
            }
        }

        base.InitAppliance(appliance);
    }

    /// <summary>
    /// Detaches the boiling item from the step.
    /// 
    /// Called when hide is complete.
    /// </summary>
    protected override void OnHideCompleted()
    {
        base.OnHideCompleted();
        // The bowl goes back to the recipe manager when the view finishes hiding.
        m_BoilingItem.transform.parent = RecipeManager.Instance.transform;
    }

    #endregion

    #region New methods

    /// <summary>
    /// Sets the actual dessert prefab that will be manipulated in this step.
    /// </summary>
    protected virtual void SetDessert()
    {
        if (m_BoilingItem != null)
        {
            m_BoilingItem.transform.parent = m_SelectedAppliance.DessertAnchor;

            // Set the item transform so it is placed in the appliance correctly
            m_BoilingItem.transform.localPosition = Vector3.zero;
            m_BoilingItem.transform.localEulerAngles = Vector3.zero;
            m_BoilingItem.transform.localScale = Vector3.one;

            // The bowl is shown only after it has been placed, with its shadow turned off.
            m_BoilingItem.gameObject.SetActive(true);
            m_BoilingItem.DesactivateShadow();

            RescaleDessert();
        }
    }

    /// <summary>
    /// Rescales the dessert to fit inside the appliance.
    /// </summary>
    protected virtual void RescaleDessert()
    {
        // The fit is based on the collider of a child named DraggingZone. If there is no such
        // child, the bowl keeps its scale.
        Transform draggingZone = m_BoilingItem.transform.Find("DraggingZone");

        if(draggingZone != null)
        {
            float scalingFactor = 0.0f;

            // Width is checked first, and height only when the width fits. The target is 90% of
            // the dessert space. Example: a space 10 wide and a zone 12 wide, which is more than
            // 9, give a factor of 9 / 12 = 0.75.
            if (draggingZone.GetComponent<Collider>().bounds.size.x > m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD)
            {
                scalingFactor = (m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD) / draggingZone.GetComponent<Collider>().bounds.size.x;
            }
            else if (draggingZone.GetComponent<Collider>().bounds.size.y > m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD)
            {
                scalingFactor = (m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD) / draggingZone.GetComponent<Collider>().bounds.size.y;
            }

            // A factor of 0 means the bowl already fits, so scale and position are left unchanged.
            if (scalingFactor != 0.0f)
            {
                m_BoilingItem.transform.localScale *= scalingFactor;
                // After scaling, the bowl is moved down by the gap between the bottom of the zone
                // and the bottom of the space, so the two bottoms line up.
                float yCoordinateDifference = draggingZone.GetComponent<Collider>().bounds.min.y - m_SelectedAppliance.DessertSpace.bounds.min.y;
                m_BoilingItem.transform.localPosition = new Vector3(m_BoilingItem.transform.localPosition.x, m_BoilingItem.transform.localPosition.y - yCoordinateDifference, m_BoilingItem.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    protected override void Reset()
    {
        base.Reset();

        if (m_SelectedAppliance != null)
        {
            // The same boiler is reset and then re-initialised with the same bowl, as
            // InitAppliance does.
            m_SelectedAppliance.Reset();
            m_SelectedAppliance.Init(m_BoilingItem);
        }

        // Clearing the flag lets the next failure arm the reset timer again.
        m_FailEventSent = false;
    }

    /// <summary>
    /// Ons the fail.
    /// </summary>
    protected virtual void OnFail()
    {
        // Further false results while the timer runs do not restart it.
        if (!m_FailEventSent)
        {
            m_ResetTimer = WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON;

            m_FailEventSent = true;
        }
    }

    /// <summary>
    /// Ons the success.
    /// </summary>
    protected virtual void OnSuccess()
    {
        // A success moves on to the next step at once, without waiting.
        OnNextStep();
    }
    #endregion

    #region Private fields

    protected RecipeItem m_BoilingItem;

    /// <summary>
    /// Seconds left before the step resets. It is above 0 only after a failure.
    /// </summary>
    protected float m_ResetTimer;
    private Boiler m_SelectedAppliance;

    private bool m_FailEventSent;

    /// <summary>
    /// Returns the current boiler, or null until InitAppliance accepts one.
    /// </summary>
    public Boiler Boiler
    {
        get{ return m_SelectedAppliance; }
    }

    #endregion
}
