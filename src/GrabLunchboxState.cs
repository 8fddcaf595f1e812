using UnityEngine;

/**
 * When you finish the recipe, this is the screen with NorleRia waiting
 * for you to take the lunchbox before going to the next scene.
 * */
public class GrabLunchboxState : CafeteriaState
{
    #region Private variables
    private const string LUNCHBOX_PATH = "Prefabs/Cafeteria/";
    #endregion

    #region Exposed in inspector
    [SerializeField]
    private GameObject m_LunchboxAnchor;
    [SerializeField]
    private GameObject m_ArmAnchor;
    [SerializeField]
    private GameObject m_CounterAnchor;
    #endregion

    #region Variables
    /**
     * This is the object which will change when norleria
     * grabs it.
     * */
    private GameObject m_Lunchbox;
    #endregion

    #region Inherited from CafeteriaState
    /// <summary>
    /// Init this instance.
    /// Initializes states and animations to grab the lunchbox.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Loads the selected gallery lunchbox or the most recently created one
        bool selectingFromGallery = RecipeManager.m_GalleryItemIndex >= 0;
        {
            m_Lunchbox = selectingFromGallery ? LunchboxBuilder.LoadLunchboxByIndex(LUNCHBOX_PATH, m_CounterAnchor, RecipeManager.m_GalleryItemIndex).gameObject
                                              : LunchboxBuilder.LoadLastLunchboxCreated(LUNCHBOX_PATH, m_CounterAnchor).gameObject;
        }

        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.StopLoopingSFX("LoopingTag", true);
        AudioManager.Instance.PlayMusic("HKLUNCHBOX_IG_JINGLE_PickingUpAtCafetaria");
        AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_CAF_SFX_FootstepsAfterGift", false, 0.0f, 1.0f);
    }

    /// <summary>
    /// Handler for when the state is begun
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();
        m_CafeteriaContext.HelloKittyAnimation.CurrentAnimationEvent("GrabLunchAndGo", 0.9f, Swap);
        m_CafeteriaContext.HelloKittyAnimation.Play("GrabLunchAndGo", StartEndPhase, null, null, 0.0f,
                                                    WrapMode.Once);
    }

    /// <summary>
    /// Handler for when the state is finished
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();

        FlowManager.Instance.TriggerAction("GO_TO_SCHOOL_YARD", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Swap this instance.
    /// </summary>
    private void Swap()
    {
        m_Lunchbox.transform.parent = m_LunchboxAnchor.transform;
        m_CafeteriaContext.HelloKittyAnimation.CurrentAnimationEvent("GrabLunchAndGo", 1.2f, Disable);
    }

    /// <summary>
    /// Disable this instance.
    /// </summary>
    private void Disable()
    {
        m_LunchboxAnchor.SetActive(false);
        m_Lunchbox.SetActive(false);
    }
    #endregion
}
