/*
 * Lets the player choose between making a new lunchbox and reusing one saved in the gallery. On
 * begin it swaps in an outside thought bubble, and if the gallery has slots it zooms the main
 * camera onto the shelf. UpdateState animates the zoom over CAMERA_ZOOM_DURATION seconds, while
 * iTween fades in the shelf, pops the new-lunchbox button and slides the character and the lights.
 * Pressing the new-lunchbox button, or any other UIButton (treated as a gallery slot), starts the
 * zoom out and ends the state. Reusing a slot first strips the lunchbox creation steps from the
 * recipe and applies the saved shape and textures. OnDestroy restores the camera size and position
 * captured in Awake.
 */
using UnityEngine;
using System.Collections;

public class PayoffWantLunchboxState : PayoffState
{
    private const string LUNCH_BOX_MANAGER_COMPONENT = "LunchBoxManager";

    private const float ZOOMED_CAMERA_SIZE = 170.0f;
    private const float CAMERA_ZOOM_DURATION = 1.5f;

    private const float NEW_LUNCH_BOX_BUTTON_POP_DURATION = 1.0f;
    private const float NEW_LUNCH_BOX_BUTTON_POP_DELAY = 1.25f;
    private const float HELLO_KITTY_ANIMATOR_DELAY = 0.5f;

    /// <summary>
    /// Camera local position at full zoom; UpdateState interpolates between this and the position
    /// captured in Awake.
    /// </summary>
    private readonly Vector3 ZOOMED_CAMERA_POSITION = new Vector3(318, 214, -500);

    private readonly Vector3 NEW_LUNCH_BOX_BUTTON_POP_SCALE = new Vector3(1.5f, 1.5f, 1.0f);
    
    /// <summary>
    /// Local position the character moves to while zooming in; its earlier position is kept in
    /// m_OriginalHKAnimatorPosition for the way back.
    /// </summary>
    private readonly Vector3 HELLO_KITTY_ANIMATOR_LOCATION = new Vector3(-75, -45, 0);
    private readonly Vector3 LIGHT_OVERLAY_RELOCATION = new Vector3(150, -45, 0);

    [SerializeField]
    private GameObject m_NewLunchBoxParent;
    [SerializeField]
    private UIButton m_NewLunchBoxButton;
    [SerializeField]
    private GameObject m_ShelfTouchBlocker;
    [SerializeField]
    private LunchboxGalleryController m_LunchBoxGalleryController;

    [SerializeField]
    private GameObject m_ThoughtBubbleOutside;
    [SerializeField]
    private GameObject m_ShelfCloseUpBackground;

    [SerializeField]
    private GameObject m_OverheadLightsOverlay;

    private float m_OriginalCameraSize;
    /// <summary>
    /// Seconds elapsed in the current zoom; set back to zero once it reaches CAMERA_ZOOM_DURATION.
    /// </summary>
    private float m_ZoomTimer;
    private bool m_ZoomActive;
    private Vector3 m_OriginalCameraLocalPosition = Vector3.zero;
    private Vector3 m_OriginalHKAnimatorPosition = Vector3.zero;
    /// <summary>
    /// Chooses the zoom direction UpdateState animates and which completion method runs when the
    /// zoom ends.
    /// </summary>
    private bool m_ZoomIn = true;

    private static readonly Vector3 BUBBLE_OBJECT_POSITION = new Vector3(2.51f, 9.02f, -1f);
    private static readonly Vector3 BUBBLE_OBJECT_SCALE = new Vector3(0.58f, 0.58f, 1f);

    protected override void Awake()
    {
        base.Awake();
        
        // Captured before any zoom, as the baseline for both zoom directions and for the restore
        // in OnDestroy.
        m_OriginalCameraLocalPosition = Camera.main.transform.localPosition;
        m_OriginalCameraSize = Camera.main.orthographicSize;

        m_NewLunchBoxParent.SetActive(false);
        m_ThoughtBubbleOutside.SetActive(false);

        // The shelf background's alpha is set to zero so that the FadeTo in ZoomToShelf fades it
        // in from invisible; if it has no renderer, this step is skipped.
        Renderer shelfRenderer = m_ShelfCloseUpBackground.GetComponent<Renderer>();

        if (null != shelfRenderer)
        {
            shelfRenderer.material.color = new Color(shelfRenderer.material.color.r,
                                                     shelfRenderer.material.color.g,
                                                     shelfRenderer.material.color.b, 0.0f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Camera.main can be null during teardown, so the restore only runs when a main camera
        // exists.
        if (null != Camera.main)
        {
            Camera.main.orthographicSize = m_OriginalCameraSize;
            Camera.main.transform.localPosition = m_OriginalCameraLocalPosition;
        }
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // The new-lunchbox button is checked first; any other UIButton that fires is treated as a
        // gallery slot and resolved through its parent GalleryDataSlotItem.
        if (subject == m_NewLunchBoxButton && m_NewLunchBoxButton.IsFired(subject, args))
        {
            ZoomOutFromShelf();

            // -1 records that no gallery item is in use; UseExistingLunchBox stores the slot's
            // ItemIndex here instead.
            RecipeManager.m_GalleryItemIndex = -1;
        }
        else if (subject is UIButton && ((UIButton)subject).IsFired(subject, args))
        {
            UseExistingLunchBox(((UIButton)subject).GetComponentInParent<GalleryDataSlotItem>().GalleryItem);
        }
    }

    #region Main Methods

    public override void OnBegin()
    {
        // The outside bubble takes over the anchor, while the regular ThoughtBubble is moved under
        // this state and hidden.
        m_ThoughtBubbleOutside.transform.parent = m_PayoffContext.ThoughtBubbleAnchor.transform;
        m_ThoughtBubbleOutside.transform.localPosition = BUBBLE_OBJECT_POSITION;
        m_ThoughtBubbleOutside.transform.localScale = BUBBLE_OBJECT_SCALE;
        m_ThoughtBubbleOutside.SetActive(true);
        
        m_PayoffContext.ThoughtBubble.gameObject.transform.parent = gameObject.transform;
        m_PayoffContext.ThoughtBubble.gameObject.transform.localPosition = Vector3.zero;
        m_PayoffContext.ThoughtBubble.gameObject.SetActive(false);

        base.OnBegin();

        // With an empty gallery there is nothing to choose, so the state ends without zooming.
        if (m_LunchBoxGalleryController.Slots.Count > 0)
        {
            ZoomToShelf();
        }
        else
        {
            StartEndPhase();
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // While paused, neither the interpolation nor the timer advances, so the zoom resumes
        // where it stopped.
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_ZoomActive)
        {
            // The input is elapsed time over duration, eased in and out; for example, at 0.75 s of
            // 1.5 s the input is 0.5, which the quad ease maps to the midpoint.
            float interpolationRatio = InterpolationAnimation.GetInterpolationRatio(0, 1, m_ZoomTimer / CAMERA_ZOOM_DURATION, InterpolationAnimation.EaseInOutType.Quad);
            
            if (m_ZoomIn)
            {
                Camera.main.orthographicSize = Mathf.Lerp(m_OriginalCameraSize, ZOOMED_CAMERA_SIZE, interpolationRatio);
                Camera.main.transform.localPosition = Vector3.Lerp(m_OriginalCameraLocalPosition, ZOOMED_CAMERA_POSITION, interpolationRatio);
            }
            else
            {
                Camera.main.orthographicSize = Mathf.Lerp(ZOOMED_CAMERA_SIZE, m_OriginalCameraSize, interpolationRatio);
                Camera.main.transform.localPosition = Vector3.Lerp(ZOOMED_CAMERA_POSITION, m_OriginalCameraLocalPosition, interpolationRatio);
            }

            m_ZoomTimer += Time.deltaTime;

            if (m_ZoomTimer >= CAMERA_ZOOM_DURATION)
            {
                // Resetting here lets the next zoom start from zero.
                m_ZoomTimer = 0.0f;
                m_ZoomActive = false;
                
                if (m_ZoomIn)
                {
                    ZoomToShelfComplete();
                }
                else
                {
                    ZoomOutFromShelfComplete();
                }
            }
        }
    }

    #endregion

    private void UseExistingLunchBox(GalleryItemData galleryItemData)
    {
        // The four lunchbox creation steps are taken out of the recipe, because the saved gallery
        // item supplies the shape and textures below.
        RecipeManager.Instance.Recipe.RemoveRecipeStep("LunchBoxShape");
        RecipeManager.Instance.Recipe.RemoveRecipeStep("LunchBoxDrawing");
        RecipeManager.Instance.Recipe.RemoveRecipeStep("LunchBoxBackground");
        RecipeManager.Instance.Recipe.RemoveRecipeStep("LunchBoxSticker");

        // Replaces the -1 set by the new-lunchbox path, so later code can tell which gallery item
        // was picked.
        RecipeManager.m_GalleryItemIndex = galleryItemData.ItemIndex;
        RecipeManager.Instance.m_LunchBoxID = galleryItemData.ShapeID;

        LunchboxManager lunchboxManager = RecipeManager.Instance.GetRecipeItem(LUNCH_BOX_MANAGER_COMPONENT) as LunchboxManager;

        lunchboxManager.ShapeLayer.SwitchLunchboxShape(galleryItemData.ShapeID);

        lunchboxManager.ShapeLayer.LunchboxShape.ApplySurfaceAndGlitterTextures(galleryItemData);
        lunchboxManager.ShapeLayer.LunchboxShape.EnableAndScaleTextures(HKLunchbox.eMaskType.creating, true);
       
        ZoomOutFromShelf();
    }


    #region Support Methods

    private void ZoomToShelf(object param = null)
    {
        AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_ZoomIn", false, 0.0f, 1.0f);

        m_ZoomIn = true;
        // Setting m_ZoomActive is what makes UpdateState start driving the camera toward the
        // shelf.
        m_ZoomActive = true;

        iTween.FadeTo(m_ShelfCloseUpBackground, 1.0f, CAMERA_ZOOM_DURATION);
        
        m_NewLunchBoxParent.SetActive(true);
        // FadeFrom 0 makes the newly activated button parent appear from transparent over 0.75 s.
        iTween.FadeFrom(m_NewLunchBoxParent, 0.0f, 0.75f);

        Hashtable args = new Hashtable();
        args.Add("time", 0.5f);
        args.Add("scale", NEW_LUNCH_BOX_BUTTON_POP_SCALE);
        args.Add("islocal", true);
        // The pop waits 1.25 s, scales to 1.5 over 0.5 s, and then iTween calls PopFullComplete by
        // name on this object.
        args.Add("delay", NEW_LUNCH_BOX_BUTTON_POP_DELAY);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncomplete", "PopFullComplete");
        iTween.ScaleTo(m_NewLunchBoxParent, args);

        // Saved before the move so ZoomOutFromShelf can return the character here.
        m_OriginalHKAnimatorPosition = m_PayoffContext.NorleRiaAnimation.transform.localPosition;
        args = new Hashtable();
        args.Add("time", CAMERA_ZOOM_DURATION);
        args.Add("position", HELLO_KITTY_ANIMATOR_LOCATION);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeInOutQuad);
        args.Add("delay", HELLO_KITTY_ANIMATOR_DELAY);
        iTween.MoveTo(m_PayoffContext.NorleRiaAnimation.gameObject, args);

        args = new Hashtable();
        args.Add("time", CAMERA_ZOOM_DURATION);
        args.Add("position", LIGHT_OVERLAY_RELOCATION);
        args.Add("islocal", true);
        args.Add("easetype", iTween.EaseType.easeInOutQuad);
        iTween.MoveTo(m_OverheadLightsOverlay, args);
    }

    /// <summary>
    /// Called by iTween through the "oncomplete" string, so renaming this method breaks the pop; it
    /// scales the button back to 1 over 0.5 s.
    /// </summary>
    void PopFullComplete()
    {
        Hashtable args = new Hashtable();
        args.Add("time", 0.5f);
        args.Add("scale", Vector3.one);
        args.Add("islocal", true);
        iTween.ScaleTo(m_NewLunchBoxParent, args);
    }

    private void ZoomToShelfComplete()
    {
        // The touch blocker stays up until the zoom in finishes, and ZoomOutFromShelf puts it
        // back.
        m_ShelfTouchBlocker.SetActive(false);
    }

    private void ZoomOutFromShelf()
    {
        AudioManager.Instance.PlaySFX("Cafeteria/HKLUNCHBOX_ZoomOut", false, 0.0f, 1.0f);

        // Shelf input is blocked again while zooming out.
        m_ShelfTouchBlocker.SetActive(true);

        m_ZoomIn = false;
        m_ZoomActive = true;

        if (!m_ZoomIn)
        {
            // The character goes back to its saved position after a 1.25 s delay, over 0.5 s.
            Hashtable args = new Hashtable();
            args.Add("time", 0.5f);
            args.Add("position", m_OriginalHKAnimatorPosition);
            args.Add("islocal", true);
            args.Add("delay", NEW_LUNCH_BOX_BUTTON_POP_DELAY);
            iTween.MoveTo(m_PayoffContext.NorleRiaAnimation.gameObject, args);
        }

		// The state is marked done right away, not from ZoomOutFromShelfComplete, so it ends while
		// the zoom out has just begun.
		StartEndPhase();
    }

    private void ZoomOutFromShelfComplete()
    {
        
    }
    
    #endregion
}
