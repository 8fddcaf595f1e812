using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Cafeteria recipe card selection.
/// </summary>
public class CafeteriaRecipeCardSelectionState : CafeteriaState
{
    private const string STOP_ANIMATION = "Stop";
    private const string PLAY_ANIMATION = "PlateHover";
    private const string DONE = "Done";

    #region Exposed to inspector
    [Header("Recipe Buttons")]
    [SerializeField]
    protected RecipeCardButton m_SandwichButton;
    [SerializeField]
    protected RecipeCardButton m_KebabsButton;
    [SerializeField]
    protected RecipeCardButton m_CupcakeButton;
    [SerializeField]
    protected RecipeCardButton m_SoupButton;
    #endregion

    #region Exposed to inspector
    [Header("Others")]
    [SerializeField]
    private MainMenuUIController m_MainMenuUIController;
    [SerializeField]
    private Renderer m_BackgroundRenderer;
    #endregion

    #region Unity's life cycle
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ToggleActivity(false);
    }
    #endregion

    #region Inherited from CafeteriaState
    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        if (m_BackgroundRenderer != null)
        {
            Color color = m_BackgroundRenderer.material.color;
            color.a = 1.0f;
            m_BackgroundRenderer.material.color = color;
        }

        base.Init();
        SwrveComponent.m_OnSwrveInitialized += Refresh;
        m_CafeteriaContext.ToughtBubble.gameObject.SetActive(false);

        // set norleRia to scaleAnimation
        m_CafeteriaContext.HelloKittyAnimation.Play("idle_zoom", null, null, null, 0.0f, WrapMode.Loop);
    }

    public override void OnBegin()
    {
        // If coming from app launch
        if (m_CafeteriaContext.m_Parameters.ContainsKey("LAUNCH_ACTIVATED"))
        {
            if (SalePopupView.ShowSaleInCurrentCountry() && !NorleRiaLockableItem.IsPackUnlocked("UnlockAll"))
            {
                FlowManager.Instance.TriggerAction("GO_TO_SALE_POPUP", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
            else
            {
                if (SaveManager.Instance.CompletedGameLoop)
                {
                    AdvertisementHelper.ShowInterstitial("Launch", -1, string.Empty);
                }

                Refresh();
            }
        }
        // else from game loop
        else
        {
            if (m_CafeteriaContext.FullCycle)
            {
                SaveManager.Instance.CompletedGameLoop = true;

                if (!RateThisAppManager.Instance.TriggerPopup())
                {
                    AdvertisementHelper.ShowInterstitial("MainMenu", -1, string.Empty);
                }
            }
            // else from home button
            else if (m_CafeteriaContext.InGameHomeButton)
            {
                AdvertisementHelper.ShowInterstitial("HomeButton", -1, string.Empty);
            }

            Refresh();
        }
    }

    /// <summary>
    /// Handler for when the state is finished
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();
        SwrveComponent.m_OnSwrveInitialized -= Refresh;
        m_MainMenuUIController.Hide();
        ToggleActivity(false);
        m_CafeteriaContext.m_Parameters.Clear();
    }

    /// <summary>
    /// Retrieves the id of the next state to get
    /// </summary>
    /// <returns>The tate identifier</returns>
    public override string GetNextStateId()
    {
        return eCafeteriaStateId.ZOOM_STATE;
    }
    
    /// <summary>
    /// Refresh
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        ToggleActivity(true);
        base.OnBegin();

        m_MainMenuUIController.Show();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Handles a selected recipe card
    /// </summary>
    /// <param name="button">Recipe card button</param>
    private void CardSelected(RecipeCardButton button)
    {        
        if (!GenericFunctions.CheckRecipeUnlockedFreeOrTrialRunsAvailable(button.m_RecipeName))
        {
            string productId = GenericFunctions.MapRecipeNameToProductId(button.m_RecipeName);
            Dictionary<string, object> parameter = new Dictionary<string, object>();
            parameter.Add("Product", productId);

            FlowManager.Instance.TriggerAction("GO_TO_STORE", parameter, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
        else
        {
            m_CafeteriaContext.SelectedFood = button.m_RecipeName;
            m_CafeteriaContext.Zoom = DONE;

            StartEndPhase();
        }
    }

    /// <summary>
    /// Toggles button activity
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    private void ToggleActivity(bool active = false)
    {
        m_SandwichButton.gameObject.GetComponent<BoxCollider>().enabled = active;
        m_KebabsButton.gameObject.GetComponent<BoxCollider>().enabled = active;
        m_CupcakeButton.gameObject.GetComponent<BoxCollider>().enabled = active;
        m_SoupButton.gameObject.GetComponent<BoxCollider>().enabled = active;

        if (active)
        {
            PlayAnimation(m_SandwichButton);
            PlayAnimation(m_KebabsButton);
            PlayAnimation(m_CupcakeButton);
            PlayAnimation(m_SoupButton);
        }
        else
        {
            m_SandwichButton.GetComponentInChildren<Animation>().Play(STOP_ANIMATION);
            m_KebabsButton.GetComponentInChildren<Animation>().Play(STOP_ANIMATION);
            m_CupcakeButton.GetComponentInChildren<Animation>().Play(STOP_ANIMATION);
            m_SoupButton.GetComponentInChildren<Animation>().Play(STOP_ANIMATION);
        }
    }

    /// <summary>
    /// Plays the recipe card animation
    /// </summary>
    /// <param name="button">Recipe button.</param>
    private void PlayAnimation(RecipeCardButton button)
    {
        string recipeName = button.m_RecipeName;
        if (GenericFunctions.IsPackFree(GenericFunctions.MapRecipeNameToProductId(recipeName)) || NorleRiaLockableItem.IsPackUnlocked(GenericFunctions.MapRecipeNameToProductId(recipeName)))
        {
            Animation anim = button.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Play(PLAY_ANIMATION);
                anim[PLAY_ANIMATION].time = UnityEngine.Random.Range(0.0f, anim[PLAY_ANIMATION].length);
            }
        }
    }
    #endregion

    #region Inherited from ISubscriber
    /// <summary>
    /// Handler for the notification of the fired event
    /// </summary>
    /// <param name="subject">Subject</param>
    /// <param name="args">Event parameters</param>
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (m_SandwichButton != null && m_SandwichButton.IsFired(subject, args))
        {
            CardSelected(m_SandwichButton);
        }
        else if (m_KebabsButton != null && m_KebabsButton.IsFired(subject, args))
        {
            CardSelected(m_KebabsButton);
        }
        else if (m_CupcakeButton != null && m_CupcakeButton.IsFired(subject, args))
        {
            CardSelected(m_CupcakeButton);
        }
        else if (m_SoupButton != null && m_SoupButton.IsFired(subject, args))
        {
            CardSelected(m_SoupButton);
        }
    }
    #endregion
}
