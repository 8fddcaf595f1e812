/*
 * Holds the game's shared fixed values: string keys and action names passed between screens,
 * resource and prefab paths, tuning numbers for timed cooking steps, cupcake and lunchbox layout
 * vectors, and named color palettes. Everything is static, so code reads it without an instance.
 * Most entries are const and are compiled into each place that uses them. The readonly collections
 * keep their reference fixed, but their contents can still be changed at runtime, and a few plain
 * static fields can be reassigned by any code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameConstants
{
#region EnabledConsts
	public const string DATA_SERVER_CLIENT_APP_NAME = "HelloKittyLunchBox1.6";
	public const string FLURRY_KEY_FREETIME = "";
	public const string FLURRY_KEY_UNDERGROUND = "YOUR_FLURRY_KEY_UNDERGROUND";
	public const string FLURRY_KEY = "YOUR_FLURRY_KEY";
	public const string PARSE_PREFAB_PATH = "Prefabs/Parse/ParseProdInitializerObject";
	public const string MORE_APPS_TOP_LEFT_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonTopLeft";
	public const string MORE_APPS_BOTTOM_LEFT_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButtonBottomLeft";
	public const bool CHARTBOOST_SHOW_INTERSTITIALS = true;
	public const string CHARTBOOST_LAUNCH = "EMPJ_Launch";
	public const string CHARTBOOST_MAINMENU = "EMPJ_MainMenu";
	public const string STORE_FROM_KEY = "StoreLocation";
	public const string STORE_POPUP_FROM_ACTION = "INFO_POPUP";
	public const string STORE_PRODUCT_KEY = "Product";
	public const string GO_TO_STORE_ACTION = "GO_TO_STORE";
	public const string GO_TO_STORE_POPUP_ACTION = "GO_TO_STORE_POPUP";
	public const string STORE_SHOW_PRICES = "Store_ShowPrices";
	public const string STORE_SHOW_PRICE_COUNTRIES = "Store_ShowPriceCountries";
	/// <summary>
	/// Four packs in this order; readonly fixes only the list reference, so an Add or Remove
	/// anywhere changes it for every reader.
	/// </summary>
	public static readonly List<PackDefinitionData> RECIPE_PACKS = new List<PackDefinitionData> { 
		PackDefinitionData.HelloKittyClubSandwich,
		PackDefinitionData.HelloKittyCupcakes,
		PackDefinitionData.ScrumptiousSoup,
		PackDefinitionData.YogurtFruitKebabs,
	};
	public const string UNLOCK_ALL = "UnlockAll";
	public const string ALL_KITCHEN_TOOLS = "UnlockAllKitchenTools";
	public const string STORE_PRODUCTS_XML_URL = "";
	public const bool STORE_AGE_GATE_ENABLED = true;
	public const string FLOW_ACTION_GO_TO_AGE_GATE_POPUP = "GO_TO_AGE_GATE";
    public const string FLOW_CLOSE = "CLOSE";
	public const string PURCHASE_SUCCESS_SFX_PATH = "GeneralFeedback/HKLUNCHBOX_STORE_SFX_PurchaseSuccess";
	public const string STORE_KEY = "YOUR_STORE_PUBLIC_KEY";
	public const string APPSTORE_APP_ID = "YOUR_APPSTORE_APP_ID";
	public const string PRIVACY_POLICY_URL = "http://www.studio.example/?p=privacy&hide_topbar=yes";
	public const string NO_MEMORY_KEY = "NO_MEMORY";
	public const string MESSAGE_BOX_POPUP_KEY = "MESSAGE_BOX";
	public const string MENU_BACKGROUND_MUSIC = "Music_MM_Music";
	public const string IN_GAME_BACKGROUND_MUSIC = "Music_IG_Music";
	public const string FULL_CYCLE_KEY = "FULL CYCLE";
	public const string FROM_LAUNCH = "LAUNCH_ACTIVATED";
	public const string EATING_KEY = "Eat";
	public const int THUMBNAIL_PHOTO_HEIGHT = 256;
	/// <summary>
	/// Read as a ratio x / y (4:3); a thumbnail 256 high with these proportions would be 256 × 1024
	/// / 768 ≈ 341.3 wide.
	/// </summary>
	public static readonly Vector2 SCREENSHOT_ASPECT = new Vector2(1024.0f, 768.0f);
	public const string PHOTO_CAMERA_PREFAB_PATH = "Prefabs/Cameras/InGamePhotoCamera";
    public const string RECIPE_COMPLETED = "RecipeCompleted";
    public const float STICKER_MASK_ALPHA = 0.2f;
	public const float UI_PANEL_ANIMATION_DURATION = 0.25f;
	/// <summary>
	/// These five keys are static but not const, so any code can reassign them; the first is a
	/// prefix of the other four, each of which appends a recipe name.
	/// </summary>
	public static string RECIPE_TRIAL_KEY = "RecipeTrialCount";
	public static string SANDWICH_TRIAL_KEY = "RecipeTrialCountSandwich";
	public static string KEBAB_TRIAL_KEY = "RecipeTrialCountKebab";
	public static string SOUP_TRIAL_KEY = "RecipeTrialCountSoup";
	public static string CUPCAKE_TRIAL_KEY = "RecipeTrialCountCupcake";
	public static string FOOD_KEY = "FoodKey";
	/// <summary>
	/// Both folders are formed from Application.persistentDataPath when the class is first
	/// initialized; Path.Combine only builds the path string and creates no directory.
	/// </summary>
	public static readonly string DIRECTORY_OF_FOOD_EATING_IMAGES = System.IO.Path.Combine(Application.persistentDataPath, "Eating");
	public static readonly string DIRECTORY_OF_FOOD_GALLERY_IMAGES = System.IO.Path.Combine(Application.persistentDataPath, "Gallery");
    public const string SOUP_SAVED_COLOR_KEY = "SoupSavedColor";
    public const string SOUP_SAVED_THERMOS_KEY = "SoupSavedThermos";
	public const string LAST_REWARD_GAINED_CATEGORY = "LastRewardCategory";
	public const string LAST_REWARD_GAINED_ITEM_ID = "LastRewardId";
	public const string LAST_REWARD_COMPLETED = "LastRewardCompleted";
	public const string NEXT_SCENE = "NEXT_SCENE";
	// STEP DEFAULT VALUES
	public const string SANDWICH_RECIPE_NAME = "Sandwich";
	/// <summary>
	/// Lookups must match these exact spellings; the kebab name is plural while the other three are
	/// singular.
	/// </summary>
	public const string CUPCAKE_RECIPE_NAME = "Cupcake";
	public const string SOUP_RECIPE_NAME = "Soup";
	public const string KEBAB_RECIPE_NAME = "Kebabs";
	/// <summary>
	/// These four strings are the inner keys of every entry in STEP_DEFAULT_VALUES.
	/// </summary>
	public const string OK_START = "OkStart";
	public const string FAIL_START = "FailStart";
	public const string BASIC_RATE_PER_SECOND = "BasicRatePerSecond";
	public const string IMPROVED_RATE_PER_SECOND = "ImprovedRatePerSecond";
	
	/// <summary>
	/// Maps "Oven" or "Freezer" to a nested Hashtable of four floats; values come back as object
	/// and must be unboxed to float exactly, since unboxing to double throws. In both steps
	/// OK_START is below FAIL_START and the improved rate exceeds the basic one. As arithmetic, a
	/// value rising from 0 at the oven's basic 0.25 per second passes 0.6 after 2.4 s and 0.85
	/// after 3.4 s; at 0.45 it takes about 1.33 s and 1.89 s.
	/// </summary>
	public static readonly Hashtable STEP_DEFAULT_VALUES = new Hashtable()
	{{ "Oven", new Hashtable() {
            {OK_START, 0.6f}, 
            {FAIL_START, 0.85f}, 
            {BASIC_RATE_PER_SECOND, 0.25f}, 
            {IMPROVED_RATE_PER_SECOND, 0.45f}  
    }},
    { "Freezer", new Hashtable() {
            {OK_START, 0.52f}, 
            {FAIL_START, 0.72f}, 
            {BASIC_RATE_PER_SECOND, 0.1f}, 
            {IMPROVED_RATE_PER_SECOND, 0.18f}  
    }}};
	public const string LOCALIZED_KEY_ATTACHMENT_NAME = "EMAIL_ATTACHMENT_NAME";
	public const float CUPCAKE_TIME_TO_ZOOM = 1.0f; // How long to wait before zooming into the cupcakes during compoition
	/// <summary>
	/// The zoomed scale doubles x and y of the original (0.6 to 1.2) and leaves z at 1.
	/// </summary>
	public static readonly Vector3 CUPCAKE_SIZE_ORIGINAL = new Vector3(0.6f, 0.6f, 1.0f);
	public static readonly Vector3 CUPCAKE_SIZE_ZOOMED_IN = new Vector3(1.2f, 1.2f, 1.0f);
	public static readonly Vector3 CUPCAKE_POSITION_OFFSET = new Vector3(20.0f, -260.0f, 0.0f);
	
	/// <summary>
	/// Not readonly, so the whole dictionary can be replaced as well as edited; only Lunchbox1 and
	/// Lunchbox5 have a nonzero offset, 50 on y. Reading a missing name with the indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, Vector3> m_LunchBoxCenterOffsets = new Dictionary<string, Vector3>()
    {
		{ "Lunchbox1", new Vector3(0.0f, 50.0f, 0.0f) },
		{ "Lunchbox2", new Vector3(0.0f, 0.0f, 0.0f) },
		{ "Lunchbox3", new Vector3(0.0f, 0.0f, 0.0f) },
		{ "Lunchbox4", new Vector3(0.0f, 0.0f, 0.0f) },
		{ "Lunchbox5", new Vector3(0.0f, 50.0f, 0.0f) },
		{ "Lunchbox6", new Vector3(0.0f, 0.0f, 0.0f) }
	};
	/// <summary>
	/// A mutable static counter that starts at 0 when the class is initialized; nothing in this
	/// class changes it.
	/// </summary>
	public static int RECIPES_COMPLETED_THIS_SESSION = 0;
	public const string RECIPE = "Recipe";
	public const string SHOW_RESULT = "SHOW_REWARD_RESULT";
	public const string EMPTY_REWARD_NAME = "EmptyName";
	public const string EMPTY_REWARD_CATEGORY = "EmptyCategory";
	/// <summary>
	/// Four gift box names; readonly fixes only the array reference, so its elements can still be
	/// overwritten.
	/// </summary>
	public static readonly string[] GIFT_BOX_NAME = new string[] {
        "LunchBoxGift",
        "PaintBucketGift",
        "PatternGift",
        "StickerGift"
    };
    public const string GALLERY_TEXTURE_INDEX = "GALLERY_TEXTURE_INDEX";
    public const string GO_TO_GALLERY_POLAROID = "GO_TO_GALLERY_POLAROID";
	
	/// <summary>
	/// Each palette takes three colors and a flag; only the middle color differs between entries,
	/// while the first, the third and the flag are identical in every entry. SalmonPink and HotPink
	/// share one middle color, as do Pink and Heart.
	/// </summary>
	public static readonly Dictionary<string, ColorPalette> GAME_COLORS = new Dictionary<string, ColorPalette> {
		{ "White", new ColorPalette(new Color(255, 255, 255, 255), new Color(255, 255, 255, 255), new Color(0, 0, 0, 255), true) },
		{ "Black", new ColorPalette(new Color(255, 255, 255, 255), new Color(10, 9, 5, 255), new Color(0, 0, 0, 255), true) },
		{ "Red", new ColorPalette(new Color(255, 255, 255, 255), new Color(229, 24, 55, 255), new Color(0, 0, 0, 255), true) },
		{ "Blue", new ColorPalette(new Color(255, 255, 255, 255), new Color(0, 121, 194, 255), new Color(0, 0, 0, 255), true) },
		{ "Orange", new ColorPalette(new Color(255, 255, 255, 255), new Color(248, 152, 29, 255), new Color(0, 0, 0, 255), true) },
		{ "Yellow", new ColorPalette(new Color(255, 255, 255, 255), new Color(255, 224, 27, 255), new Color(0, 0, 0, 255), true) },
		{ "Green", new ColorPalette(new Color(255, 255, 255, 255), new Color(81, 185, 72, 255), new Color(0, 0, 0, 255), true) },
		{ "OliveGreen", new ColorPalette(new Color(255, 255, 255, 255), new Color(193, 215, 45, 255), new Color(0, 0, 0, 255), true) },
		{ "Teal", new ColorPalette(new Color(255, 255, 255, 255), new Color(25, 188, 185, 255), new Color(0, 0, 0, 255), true) },
		{ "LightPink", new ColorPalette(new Color(255, 255, 255, 255), new Color(248, 185, 212, 255), new Color(0, 0, 0, 255), true) },
		{ "SalmonPink", new ColorPalette(new Color(255, 255, 255, 255), new Color(239, 128, 179, 255), new Color(0, 0, 0, 255), true) },
		{ "Pink", new ColorPalette(new Color(255, 255, 255, 255), new Color(236, 81, 157, 255), new Color(0, 0, 0, 255), true) },
		{ "Purple", new ColorPalette(new Color(255, 255, 255, 255), new Color(125, 65, 153, 255), new Color(0, 0, 0, 255), true) },
		{ "LightPurple", new ColorPalette(new Color(255, 255, 255, 255), new Color(178, 150, 190, 255), new Color(0, 0, 0, 255), true) },
		{ "HotPink", new ColorPalette(new Color(255, 255, 255, 255), new Color(239, 128, 179, 255), new Color(0, 0, 0, 255), true) },
		{ "Silver", new ColorPalette(new Color(255, 255, 255, 255), new Color(162, 183, 207, 255), new Color(0, 0, 0, 255), true) },
        { "Gold", new ColorPalette(new Color(255, 255, 255, 255), new Color(249, 215, 149, 255), new Color(0, 0, 0, 255), true) },
        { "Heart", new ColorPalette(new Color(255, 255, 255, 255), new Color(236, 81, 157, 255), new Color(0, 0, 0, 255), true) },
    };
#endregion
}
