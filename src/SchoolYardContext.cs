/*
 * Holds the school-yard scene's references, exposes them through properties and builds the
 * lunchboxes used there. CreateLunchBox loads a large lunchbox shape picked by RecipeManager's
 * lunchbox ID and a small lunchbox set to align with the hand anchor. Both are textured from the
 * same gallery entry, or from the last lunchbox created when there is no entry. It then loads the
 * recipe's food or drink into the shape through the FoodConsumptionController, hides it, applies
 * any per-lunchbox placement and hands it to the lunchbox animation events. WaitForAnimationFix
 * finishes at the end of the frame by moving the shape to its start and deactivating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SchoolYardContext : Context 
{
    private const string LUNCH_BOX_PATH = "Prefabs/LunchboxCustomization/LunchboxShapes/";
    private const string SMALL_LUNCH_BOX_PATH = "Prefabs/SchoolRoom/";
    [HideInInspector]
    public LunchboxShape m_LunchBoxShape;
    [HideInInspector]
    public HKLunchbox m_SmallHKLunchbox;
    [HideInInspector]
    public Transform m_OldMaskScalingTransform;

    [SerializeField]
    private HKAnimator m_HelloKitty;
    [SerializeField]
    private GameObject m_LunchBoxHandAnchor;
    [SerializeField]
    private FoodConsumptionController m_FoodConsumptionController;
    [SerializeField]
    private GameObject m_EatingBackgroundOverlay;
    [SerializeField]
    private GameObject m_LunchBoxBenchAnchor;
    [SerializeField]
    private HKAnimator m_Bus;
    [SerializeField]
    private GameObject m_SkyRenderer;
    [SerializeField]
    private Animation m_JoeyRatAnimation;
    [SerializeField]
    private ClockAnimationController m_Clock;
    [SerializeField]
    private GameObject m_FirstSkyLevel;
    [SerializeField]
    private GameObject m_SecondSkyLevel;

    /// <summary>
    /// This class stores and returns it but never reads it.
    /// </summary>
    private Dictionary<string,object> m_ViewParameters;
    /// <summary>
    /// World position that WaitForAnimationFix moves the shape to after setup has parked it at x =
    /// -5000.
    /// </summary>
    private readonly Vector3 LUNCH_BOX_STARTING_POSITION = new Vector3(-2000f, 0f, -15f);
    private readonly Vector3 SMALL_LUNCH_BOX_HAND_OFFSET = new Vector3( -4.2f, 8.5f, 0 );
    /// <summary>
    /// Keyed by lunchbox ID and then by recipe name: element 0 is the item's local scale and
    /// element 1 its local position. Only Lunchbox5 has entries, so other lunchboxes keep the
    /// placement the consumption controller gave the item.
    /// </summary>
    private Dictionary<string, Dictionary<string, Vector3[]>> m_LunchBoxFoodItemScale = new Dictionary<string, Dictionary<string, Vector3[]>>
    {
        {
            "Lunchbox5",
            new Dictionary<string, Vector3[]>
            {
                { "Sandwich", new Vector3[]{ new Vector3(0.8f, 0.8f, 1.0f), new Vector3( 0, -55, -2.0f ) } },
                { "Kebabs", new Vector3[]{ new Vector3(0.8f, 0.8f, 1.0f), new Vector3( 0, -55, -2.0f ) } },
                { "Cupcake", new Vector3[]{ new Vector3(0.8f, 0.8f, 1.0f), new Vector3( 0, -55, -2.0f ) } },
                { "Soup", new Vector3[]{ new Vector3(1.0f, 1.0f, 1.0f), new Vector3( 0, 0, -2.0f ) } }
            }
        }
    };

    //Scaling dimensions for reaching the bench
    public readonly Vector3 LUNCH_BOX_SHAPE_BENCH_SCALE = new Vector3( 0.125f, 0.125f, 1f );

    //position for the sky animations
    public readonly Vector3 FIRST_LEVEL_SKY_POSITION = new Vector3( 0, -612, 0f );
    public readonly Vector3 SECOND_LEVEL_SKY_POSITION = new Vector3( 0, -612, 0f );

    #region properties
    public Dictionary<string, object> ViewParameters
    {
        get { return m_ViewParameters; }
        set { m_ViewParameters = value; }
    }

    public HKAnimator HelloKitty
    {
        get { return m_HelloKitty; }
    }

    public FoodConsumptionController FoodConsumptionController
    {
        get{ return m_FoodConsumptionController; }
    }

    public GameObject EatingBackgroundOverlay
    {
        get{ return m_EatingBackgroundOverlay; }
    }

    public GameObject LunchBoxBenchAnchor
    {
        get{ return m_LunchBoxBenchAnchor; }
    }

    public HKAnimator Bus
    {
        get{ return m_Bus; }   
    }

    public GameObject SkyRenderer
    {
        get{ return m_SkyRenderer; }   
    }

    public Animation JoeyRatAnimation
    {
        get{ return m_JoeyRatAnimation; }
    }

    public ClockAnimationController Clock
    {
        get{ return m_Clock; }
    }

    public GameObject FirstSkyLevel
    {
        get{ return m_FirstSkyLevel; }
    }

    public GameObject SecondSkyLevel
    {
        get{ return m_SecondSkyLevel; }
    }
    #endregion

    #region Util

    public void CreateLunchBox()
    {
        // A null or empty ID falls back to Lunchbox1, which also names the prefab loaded below.
        string lunchBoxSprite = RecipeManager.Instance.m_LunchBoxID;
        if(string.IsNullOrEmpty( lunchBoxSprite ) )
            lunchBoxSprite = "Lunchbox1";

        m_LunchBoxShape = ((GameObject)Instantiate( Resources.Load( LUNCH_BOX_PATH + lunchBoxSprite )) ).GetComponent<LunchboxShape>();
        // A gallery index of 0 or more loads that saved lunchbox, and a negative one loads the
        // last one created; either way it is built under the current view's GameObject.
        m_SmallHKLunchbox = (RecipeManager.m_GalleryItemIndex >= 0)?LunchboxBuilder.LoadLunchboxByIndex( SMALL_LUNCH_BOX_PATH, FlowManager.Instance.CurrentView.gameObject, RecipeManager.m_GalleryItemIndex ):LunchboxBuilder.LoadLastLunchboxCreated( SMALL_LUNCH_BOX_PATH, FlowManager.Instance.CurrentView.gameObject );

        //adjusting the position of the lunchbox so it is all integrated on the hand
        m_SmallHKLunchbox.transform.localPosition += SMALL_LUNCH_BOX_HAND_OFFSET;
        AlignWithTarget m_SmallLunchBoxAligner          =   m_SmallHKLunchbox.gameObject.AddComponent<AlignWithTarget>();
        m_SmallLunchBoxAligner.m_AlignRotation          =   true;
        m_SmallLunchBoxAligner.m_AlignPosition          =   true;
        m_SmallLunchBoxAligner.m_InvertRotation         =   true;
        m_SmallLunchBoxAligner.m_TargetToAlignTo        =   m_LunchBoxHandAnchor.transform;
        m_SmallLunchBoxAligner.m_ActiveAlign            =   true;

        // Null if the loaded prefab has no LunchboxShape component, and then no food item is
        // loaded.
        if(null != m_LunchBoxShape)
        {
            m_LunchBoxShape.transform.parent      = FlowManager.Instance.CurrentView.transform;
            m_LunchBoxShape.transform.localScale  = LUNCH_BOX_SHAPE_BENCH_SCALE;
            m_LunchBoxShape.transform.position    = new Vector3(-5000, 0, 0);
            // Picks textures by the same gallery-index test as the small lunchbox above.
            if( RecipeManager.m_GalleryItemIndex >= 0 )
                m_LunchBoxShape.ApplySurfaceAndGlitterTexturesFromGalleryIndex( RecipeManager.m_GalleryItemIndex );
            else
                m_LunchBoxShape.ApplyLastSurfaceAndGlitterTextures();

            m_LunchBoxShape.ResetAnimation();
            // The move and the deactivation wait until the end of this frame, after
            // ResetAnimation, so the shape stays active for the rest of the frame.
            StartCoroutine( WaitForAnimationFix() );

            string recipeName = RecipeManager.Instance.LastRecipeName;

            /* If no recipe was selected, default to the soup eating */
            if( string.IsNullOrEmpty( recipeName ) )
                recipeName = "Soup";

            // The item is parented to the shape, so it moves and scales with it; recipe names
            // other than Cupcake, Kebabs, Sandwich and Soup load nothing.
            m_FoodConsumptionController.LoadConsumptionItem( recipeName, m_LunchBoxShape.transform );
            m_FoodConsumptionController.DisplayConsumptionItem(false);

            GameObject consumptionItem = m_FoodConsumptionController.GetConsumptionItem();
            // For example, Lunchbox5 with Sandwich gets scale (0.8, 0.8, 1) and position (0, -55,
            // -2); a lunchbox or recipe without an entry leaves the item as it was created.
            if( null != consumptionItem && !string.IsNullOrEmpty( lunchBoxSprite ) && m_LunchBoxFoodItemScale.ContainsKey( lunchBoxSprite ) && m_LunchBoxFoodItemScale[lunchBoxSprite].ContainsKey( recipeName ) )
            {
                consumptionItem.transform.localScale    = m_LunchBoxFoodItemScale[lunchBoxSprite][recipeName][0];
                consumptionItem.transform.localPosition = m_LunchBoxFoodItemScale[lunchBoxSprite][recipeName][1];
            }

            // The events component may be absent; when it is present, it gets the consumption item
            // to deactivate once the lunchbox closes.
            LunchboxAnimationEvents lunchBoxEvents = m_LunchBoxShape.LunchboxAnimation.gameObject.GetComponent< LunchboxAnimationEvents >();
            if( null != lunchBoxEvents )
                lunchBoxEvents.m_ItemToDeactivateWhenClosed = m_FoodConsumptionController.GetConsumptionItem();
        }
    }

    private IEnumerator WaitForAnimationFix()
    {
        // Resumes once, after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();

        m_LunchBoxShape.transform.position = LUNCH_BOX_STARTING_POSITION;
        m_LunchBoxShape.gameObject.SetActive(false);
    }
    #endregion
}
