/*
 * Keeps one RecipeManager GameObject alive across scene loads and uses it to run a recipe read
 * from Resources. LoadRecipe builds a Recipe, totals the ingredients of its add-ingredient steps,
 * prepares the per-type item dictionaries and enters step 0; each step change asks FlowManager to
 * load that step's scene additively, and moving past the last step calls ExitRecipe. Going forward
 * skips steps whose requirements are unmet, and going back skips steps that ask to be skipped on
 * previous. Objects that must outlive a step scene live in m_PersistentItems under the manager's
 * transform, are loaded on demand from recipe components, and are destroyed when their unload step
 * is reached or the recipe is unloaded. Init parses a static ingredient catalog from XML, per-step
 * saved item counts can be written to and read back from SaveManager, and events tell listeners
 * when a step opens or closes or when its added items change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using TelraTia.JsonUtilities;

/// <summary>
/// Manages all aspects of the currently loaded recipe including the next and previous steps, any persistent objects, etc.
/// </summary>
public partial class RecipeManager : MonoBehaviour
{
   	#region Constants

   	/// <summary>
   	/// ExitRecipe stores an eEndEvents value under this key in the parameters it hands to the flow
   	/// action.
   	/// </summary>
   	public const string RECIPE_END_EVENT_KEY = "END_EVENT";
   	/// <summary>
   	/// ExitRecipe stores the m_CompletedSpecialOrder flag under this key, read just before the flag
   	/// is reset.
   	/// </summary>
   	public const string SPECIAL_ORDER_STATUS = "SpecialOrderStatus";
   	/// <summary>
   	/// Resources-relative folder: a recipe loads from PATH + recipeName, and the ingredient catalog
   	/// loads from PATH + "Ingredients".
   	/// </summary>
   	private const string PATH = "XML/Recipes/";
   	/// <summary>
   	/// ContainsFoodColoring looks for this as a case-sensitive substring anywhere in an ingredient
   	/// type name, not only at its start.
   	/// </summary>
   	private const string FOOD_COLORING_PREFIX = "FoodColoring";
   	/// <summary>
   	/// Optional attribute on an ingredient element; when it is absent the ingredient counts as not
   	/// single-item.
   	/// </summary>
   	private const string SINGLE_ITEM_ATTRIBUTE = "isSingleItem";
   	/// <summary>
   	/// The flow action that ExitRecipe triggers every time it runs.
   	/// </summary>
   	private const string DEFAULT_END_FLOW_ACTION = "GO_TO_MAIN_MENU";

  	#endregion

	#region Variables
	
	/// <summary>
	/// ExitRecipe records STOPPED when the player abandoned the recipe and FINISHED otherwise.
	/// </summary>
	public enum eEndEvents
	{
		STOPPED,
		FINISHED
	}

	/// <summary>
	/// Set by Awake on the first instance; the Instance getter fills it lazily through Init.
	/// </summary>
	private static RecipeManager m_Instance = null;
	public static int m_AppliancePromoVOPlayCounter = 0;
	public static int m_GalleryItemIndex = 0;
	public static bool m_StickerHintHasPlayed = false;

	/// <summary>
	/// Holds the NO_REWARD_EARNED sentinel until other code assigns a reward.
	/// </summary>
	public static string m_LastRewardEarned = NO_REWARD_EARNED;

	/// <summary>
	/// Static, so the catalog is shared by every instance; LoadIngredients fills it keyed by each
	/// element's name attribute, and UnloadIngredients empties it when the live instance is
	/// destroyed.
	/// </summary>
	private static Dictionary<string, Ingredient> m_Ingredients = new Dictionary<string, Ingredient>();
    /// <summary>
    /// Running total per ingredient type for the loaded recipe: adds sum into one entry, and
    /// removals delete the entry once its quantity drops to zero or below.
    /// </summary>
    private Dictionary<string, RecipeIngredient> m_RecipeIngredients = new Dictionary<string, RecipeIngredient>();
	
	private Recipe m_Recipe = null;
	private bool m_IsLoadingRecipe = false;
    private string m_LastRecipeName = null;
	/// <summary>
	/// -1 means no step has been entered yet; the step getters return null while it is negative.
	/// </summary>
	private int m_CurrentRecipeStepIndex = -1;
	private string m_DefaultDessertType = string.Empty;

    public event EventHandler OnRecipeStepStarted;
    public event EventHandler OnRecipeStepClosing;
    public event EventHandler OnAddedItemsChanged;

	/// <summary>
	/// Keys are an item name joined directly to a step name, and values are counts; for example,
	/// adding "Egg" twice at step "Mix" leaves "EggMix" = 2.
	/// </summary>
	private Hashtable m_SavedItems = new Hashtable();
    /// <summary>
    /// Two levels: component type, then item ID, mapped to a live RecipeItem parented under this
    /// manager so it survives step scene changes.
    /// </summary>
    private Dictionary<BakingEnums.eComponentTypes, Dictionary<string, RecipeItem>> m_PersistentItems = new Dictionary<BakingEnums.eComponentTypes, Dictionary<string, RecipeItem>>();
    /// <summary>
    /// Emptied by UnloadRecipe, so values here last only for the current recipe.
    /// </summary>
    private Dictionary<string, object> m_PersistentParameters = new Dictionary<string, object>();
    private SpecialOrder m_NewlyCompletedSpecialOrder = null;
    /// <summary>
    /// Reported and then reset to false by ExitRecipe.
    /// </summary>
    private bool m_CompletedSpecialOrder = false;
    /// <summary>
    /// LoadRecipe overwrites this with the LocalizationManager language each time a recipe starts.
    /// </summary>
    private string m_RecipeLang = "EN";

    public string m_LunchBoxID = string.Empty;
    public Texture2D m_LunchBoxSurface;
    public Texture2D m_LunchBoxSurfaceStickers;
	public Texture2D m_LunchBoxSurfaceThumbnail;
    public Texture2D m_LunchBoxSurfaceThumbnailStickers;
    public Texture2D m_LunchBoxSurfaceGlitter;

    public SpecialOrder m_LastSpecialOrder;

	public const string LUNCH_BOX_SHAPE_STEP_NICK_NAME = "LunchBoxShape";
	public const string LUNCH_BOX_DRAWING_STEP_NICK_NAME = "LunchBoxDrawing";
	public const string LUNCH_BOX_BACKGROUND_STEP_NICK_NAME = "LunchBoxBackground";
	public const string LUNCH_BOX_STICKER_STEP_NICK_NAME = "LunchBoxSticker";
	
	/// <summary>
	/// When this configuration value is true, OnRecipeBegin swaps the lunch box drawing step and
	/// background step before step 0 is entered.
	/// </summary>
	private const string STEP_SWITCH_CONFIGURATIONS_KEY = "LunchBoxBackgroundPatternBeforeDrawing";
	/// <summary>
	/// OnRecipeBegin reads this configuration value into m_LunchBoxBackgroundOnTopOfDrawing at the
	/// start of every recipe.
	/// </summary>
	private const string DRAWING_BACKGROUND_LAYER_SWAP_CONFIGURATIONS_KEY = "LunchBoxBackgroundPatternOnTopOfDrawing";

    private bool m_HideChallenge = false;
	private bool m_LunchBoxBackgroundOnTopOfDrawing = false;
    public const string NO_REWARD_EARNED = "noreward";

  	#endregion
  	
	#region Properties

	public static bool IsInstanceNull { get { return m_Instance == null; } }

	/// <summary>
	/// Reading this creates the manager through Init when none exists; code that only wants to test
	/// for an instance should use IsInstanceNull, as EndRecipe does, so it does not build a new
	/// one.
	/// </summary>
	public static RecipeManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				Init();
			}
			
			return m_Instance;
		}	
	}

	/// <summary>
	/// Returns null rather than an empty dictionary when the type has no key; after
	/// InitializeComponentDictionnary every type has a key, so null here means no recipe is
	/// prepared.
	/// </summary>
	public Dictionary<string, RecipeItem> BowlsInRecipe
	{
		get
		{
			if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.BOWL))
			{
				return m_PersistentItems[BakingEnums.eComponentTypes.BOWL];
			}
			else
			{
				return null;
			}
		}
	}
	
	public Dictionary<string, RecipeItem> DessertsInRecipe
	{
		get
		{
			if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.DESSERT))
			{
				return m_PersistentItems[BakingEnums.eComponentTypes.DESSERT];
			}
			else
			{
				return null;
			}
		}
	}

	public Dictionary<string, RecipeItem> ToolsInRecipe
	{
		get
		{
			if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.APPLIANCE_TOOL))
			{
				return m_PersistentItems[BakingEnums.eComponentTypes.APPLIANCE_TOOL];
			}
			else
			{
				return null;
			}
		}
	}

	public Dictionary<string, RecipeItem> CustomRecipeItemsInRecipe
	{
		get
		{
			if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.RECIPE_ITEM))
			{
				return m_PersistentItems[BakingEnums.eComponentTypes.RECIPE_ITEM];
			}
			else
			{
				return null;
			}
		}
	}

	public string DefaultDessertType
	{
		get{ return m_DefaultDessertType; }
	}
	
	public Dictionary<string, Ingredient> Ingredients
	{
		get { return m_Ingredients;}
	}
	
	public Dictionary<string, RecipeIngredient> CurrentRecipeIngredients
	{
		get { return m_RecipeIngredients;}
	}
	
	public Dictionary<string, RecipeItem> PersistantIngredients
	{
		get
		{
			if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.INGREDIENT))
			{
				return m_PersistentItems[BakingEnums.eComponentTypes.INGREDIENT];
			}
			else
			{
				return null;
			}
		}
	}

    public Dictionary<BakingEnums.eComponentTypes, Dictionary<string, RecipeItem>> PersistentItems
    {
        get{ return m_PersistentItems; }
    }

    public Dictionary<string, object> PersistentParameters
    {
        get { return m_PersistentParameters; }
    }

	public Recipe Recipe
	{
		get 
		{ 
			return m_Recipe; 
		}
	}

    public SpecialOrder NewlyCompletedSpecialOrder
    {
        get { return m_NewlyCompletedSpecialOrder; }
        set { m_NewlyCompletedSpecialOrder = value; }
    }

    public string RecipeLang
    {
        get { return m_RecipeLang; }
        set { m_RecipeLang = value; }
    }

    public string LastRecipeName
    {
        get 
        { 
            // Once UnloadRecipe has cleared m_Recipe, this falls back to the name ExitRecipe
            // recorded.
            return m_Recipe == null ? m_LastRecipeName : m_Recipe.RecipeName; 
        }
    }

    public bool CompletedSpecialOrder
    {
        get { return m_CompletedSpecialOrder; }
        set { m_CompletedSpecialOrder = value; }
    }

    public bool HideChallenge { get {return m_HideChallenge; } set{ m_HideChallenge = value; } }
    public bool LunchBoxBackgroundOnTopOfDrawing {  get { return m_LunchBoxBackgroundOnTopOfDrawing; } }
    #endregion

    #region MonoBehavior Functions

    /// <summary>
    /// initialization of a singleton
    /// </summary>
    protected void Awake()
    {
        // A second copy destroys its own GameObject at once, so the first registered instance
        // stays the singleton.
        if (m_Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        m_Instance = this;
    }

    protected void OnDestroy()
    {
        // Only the registered instance tears down shared state; destroying a rejected duplicate
        // must not clear the static ingredient catalog.
        if (m_Instance != this)
        {
            return;
        }

        Dispose();
        UnloadIngredients();
    }

    #endregion

	#region Persistant Functions

    /// <summary>
    /// Initializes the single instance of the recipe manager
    /// </summary>
    public static void Init()
    {
		if (m_Instance == null)
        {
			// Creating the object with the component type runs Awake straight away, which sets
			// m_Instance before the ingredient catalog is loaded.
			GameObject tempGameObject = new GameObject("RecipeManager", typeof(RecipeManager));
			tempGameObject.transform.position = Vector3.zero;
			// The manager has to persist because every step scene is loaded through FlowManager
			// while persistent items stay parented here.
			DontDestroyOnLoad(tempGameObject);

            LoadIngredients();
		}
    }

    public void Dispose()
    {
        // Dropping the recipe destroys persistent items and clears ingredient totals and
        // parameters; the VO window and pause panel are unloaded after that.
        UnloadRecipe();
        UnloadGameManagers();
    }
    #endregion

    #region Recipe Functions

    /// <summary>
    /// Loads the recipe and goes to the first step in the scene
    /// </summary>
    public void LoadRecipe(string recipeName, Dictionary<string, object> recipeParameters = null)
	{
        string recipePath = PATH + recipeName;
        RecipeLang = LocalizationManager.Instance.Language;
        m_Recipe = new Recipe(recipeName, recipePath);

		// A recipe with no steps stays assigned to m_Recipe, but no step, telemetry or ingredient
		// total is started.
		if (m_Recipe.NbRecipeSteps > 0)
		{
            // RecipeLoaded uses this flag to start the in-game music once, after the first step
            // finishes loading.
            m_IsLoadingRecipe = true;
			// prepare to start the recipe, e.g. send telemetry event, calculate the total amounts of ingredients
            PrepareRecipeIngredients();
            // Must run before any step, because LoadStepPersistantObject indexes m_PersistentItems
            // by component type without checking that the key exists.
            InitializeComponentDictionnary();

            // Runs before step 0 is entered because it can reorder the recipe's steps and sends
            // the start telemetry.
            OnRecipeBegin();
			
			m_CurrentRecipeStepIndex = 0;

			// Step 0 is entered directly, without the AreRequirementsMet check that GoToNextStep
			// applies to later steps.
			GoToStep(m_CurrentRecipeStepIndex, true, recipeParameters);
		}
	}

    /// <summary>
    /// Called that the current recipe step has finished loading their components
    /// </summary>
    public void RecipeLoaded()
    {
        // Only the first call after LoadRecipe acts; the flag is cleared only when an AudioManager
        // exists, so if none exists a later call can still start the theme.
        if (m_IsLoadingRecipe)
        {
            if (AudioManager.IsInstanceNull == false)
            {
                m_IsLoadingRecipe = false;
                AudioManager.Instance.PlayBackgroundTheme("Music_IG_Music", true);
				AudioManager.Instance.StopVOSFX();
            }
        }
    }

    /// <summary>
    /// Unloads the recipe and all of its steps
    /// </summary>
    public void UnloadRecipe()
	{
		// m_LastRecipeName is left untouched, so LastRecipeName still answers after the unload.
		m_Recipe = null;

        if(m_RecipeIngredients != null)
        {
            m_RecipeIngredients.Clear();
        }
		
        UnloadPersistentObjects();
        m_PersistentParameters.Clear();
	}

    /// <summary>
    /// Unloads the step persistent objects at a given index.
    /// </summary>
    /// <param name="index">Index</param>
    public void UnloadStepPersistentObjects(int index)
    {
        if(m_Recipe == null)
        {
            return;
        }

        // Collects every component of the recipe across all types, keyed by ID; component IDs must
        // be unique across types, because Dictionary.Add throws on a repeated key.
        Dictionary<string, RecipeComponent> stepComponents = new Dictionary<string, RecipeComponent>();

        // get the step components for the step at the given index
        foreach (KeyValuePair<BakingEnums.eComponentTypes, Dictionary<string, RecipeComponent>> typeDict in m_Recipe.Components)
        {
            foreach (KeyValuePair<string, RecipeComponent> componentID in typeDict.Value)
            {
                stepComponents.Add(componentID.Key, componentID.Value);
            }
        }

        // compare properties of components with the ones of the recipe
        foreach (KeyValuePair<BakingEnums.eComponentTypes, Dictionary<string, RecipeItem>> type in m_PersistentItems)
        {
            // Walks backward by position and removes entries as it goes; a foreach over the same
            // dictionary could not remove entries while enumerating.
            for (int j = type.Value.Count - 1; j >= 0; j--)
            {
                if (stepComponents.ContainsKey(type.Value.ElementAt(j).Value.ItemID))
                {
                    // An item is destroyed only when its matching recipe component names this
                    // index as its unload step; items with no matching component are kept.
                    if (stepComponents[type.Value.ElementAt(j).Value.ItemID].UnloadRecipeStepIndex == index)
                    {
                        Destroy(type.Value.ElementAt(j).Value.gameObject);
                        m_PersistentItems[type.Key].Remove(type.Value.ElementAt(j).Value.ItemID);
                    }
                }
            }
        }
    }
    #endregion

		#region Recipe Steps Functions
		
		/// <summary>
		/// This function returns the current recipe step.
		/// </summary>
		/// <returns>The current recipe step.</returns>
		public RecipeStep GetCurrentRecipeStep()
		{
			// Returns null before a recipe is loaded and before the first step has been entered.
			if (m_Recipe != null && m_CurrentRecipeStepIndex >= 0)
				return m_Recipe.GetRecipeStep(m_CurrentRecipeStepIndex);
			else 
				return null;
		}
		
		/// <summary>
		/// This function returns the previous recipe step.
		/// </summary>
		/// <returns>The previous recipe step.</returns>
		public RecipeStep GetPreviousRecipeStep()
		{
			// Returns null at step 0 and while no step has been entered.
			if (m_Recipe != null && m_CurrentRecipeStepIndex >= 1)
				return m_Recipe.GetRecipeStep(m_CurrentRecipeStepIndex - 1);
			else 
				return null;
		}
		
		/// <summary>
		/// This function returns the next recipe step.
		/// </summary>
		/// <returns>The next recipe step.</returns>
		public RecipeStep GetNextRecipeStep()
		{
			// Checks only the next index and does not apply the requirement skipping that
			// GoToNextStep uses, so it can return a step that navigation would pass over.
			if (m_CurrentRecipeStepIndex + 1 < m_Recipe.NbRecipeSteps)
				return m_Recipe.GetRecipeStep(m_CurrentRecipeStepIndex + 1);
			else 
				return null;
		}

        /// <summary>
        /// Unloads the ingredients.
        /// </summary>
        public void UnloadIngredients()
        {
            if (m_Ingredients != null)
            {
                m_Ingredients.Clear();
            }
        }

    /// <summary>
    /// This function goes to the next step in the recipe
    /// </summary>
    public void GoToNextStep()
	{
        // Forwards with no step parameters, so the next step's StepParameters becomes null.
        GoToNextStep(null);
	}

    /// <summary>
    /// This function goes to the next step in the recipe
    /// </summary>
    public void GoToNextStep(Dictionary<string, object> parametersStep)
    {
        // Scans forward from the step after the current one and stops at the first step whose
        // requirements are met; for example, from step 2 with step 3 unmet and step 4 met, the
        // scan lands on 4.
        int index = m_CurrentRecipeStepIndex + 1;

        // If no later step meets its requirements, the index runs past the end, GetRecipeStep
        // returns null, and GoToStep ends the recipe.
        for (; m_Recipe.GetRecipeStep(index) != null; index++)
        {
            if (m_Recipe.GetRecipeStep(index).AreRequirementsMet())
            {
                break;
            }
        }

        GoToStep(index, true, parametersStep);
    }

    /// <summary>
    /// This function goes to the previous step in the recipe
    /// </summary>
    public void GoToPreviousStep()
	{
        // Passes the plain previous index; GoToStep applies the rule for skipping steps on
        // previous.
        GoToStep(m_CurrentRecipeStepIndex - 1, false);
	}
		
		#endregion

		#region Game Manager Functions
    #region Tools

    public ApplianceTool GetTool(string toolName)
    {
        // A registered persistent tool is returned first; otherwise a fresh asset is loaded and
        // returned without being registered, so later calls load it again unless AddTool records
        // it.
        ApplianceTool item = GetRecipeItem<ApplianceTool>(toolName, BakingEnums.eComponentTypes.APPLIANCE_TOOL);
        if (item == null)
        {
            return RecipeAssetsLoader.LoadAssetItem<ApplianceTool>(toolName, string.Empty);
        }
        else
        {
            return item;
        }
    }

    /// <summary>
    /// Gets the generic type item with the specified itemid that is in the persistant items list.
    /// </summary>
    /// <returns>The recipe item.</returns>
    /// <param name="itemID">Item I.</param>
    public T GetRecipeItem<T>(string itemId, BakingEnums.eComponentTypes itemType) where T : RecipeItem
    {
        if (m_PersistentItems.ContainsKey(itemType) && m_PersistentItems[itemType].ContainsKey(itemId))
        {
            // The as cast returns null when the stored item is not a T, just as it does for a
            // missing key.
            return m_PersistentItems[itemType][itemId] as T;
        }
        else
        {
            return null;
        }        
    }

    public RecipeItem GetRecipeItem(string itemID)
    {
        // Searches every component type by key and returns the first match.
        foreach (Dictionary<string, RecipeItem> itemsDict in m_PersistentItems.Values)
        {
            foreach (KeyValuePair<string, RecipeItem> item in itemsDict)
            {
                if (itemID == item.Key)
                {
                    return item.Value;
                }
            }
        }
        // When no item is registered, this loads and registers the recipe component with that ID;
        // the result is null when no component has that ID or its asset fails to load.
        return LoadStepPersistantObject(itemID);
    }

    /// <summary>
    /// Found items come first in dictionary iteration order, then loaded items, so the result does
    /// not follow the order of itemIDs.
    /// </summary>
    public List<RecipeItem> GetRecipeItems(List<string> itemIDs)
    {
        List<RecipeItem> recipeItems = new List<RecipeItem>();

        string toRemoveItem = string.Empty;
        // Works on a copy, so the caller's list is never changed.
        List<string> missingIDs = new List<string>(itemIDs);

        foreach (Dictionary<string, RecipeItem> itemsDict in m_PersistentItems.Values)
        {
            foreach (KeyValuePair<string, RecipeItem> item in itemsDict)
            {
                foreach (string itemId in missingIDs)
                {
                    if (itemId.Equals(item.Key))
                    {
                        toRemoveItem = itemId;
                        recipeItems.Add(item.Value);
                    }
                }
                missingIDs.Remove(toRemoveItem);
            }
        }
        

        if (missingIDs.Count == 0)
        {
            return recipeItems;
        }

        // Each ID still missing is loaded as a step persistent object, and a null result from the
        // load is added to the list as null.
        foreach (string id in missingIDs)
        {
            recipeItems.Add(LoadStepPersistantObject(id));
        }

        return recipeItems;
    }

    /// <summary>
    /// Adds the appliance to the pool of persistent objects that are in the current scowns.
    /// </summary>
    /// <param name="applianceName">Appliance name.</param>
    public void AddTool(string applianceName, ApplianceTool appliance)
    {
        if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.APPLIANCE_TOOL) == false)
        {
            m_PersistentItems.Add(BakingEnums.eComponentTypes.APPLIANCE_TOOL, new Dictionary<string, RecipeItem>());
        }  
       
        // The first tool registered under a name wins; a later appliance with the same name is
        // neither stored nor reparented.
        if (m_PersistentItems[BakingEnums.eComponentTypes.APPLIANCE_TOOL].ContainsKey(applianceName) == false)
        {
            m_PersistentItems[BakingEnums.eComponentTypes.APPLIANCE_TOOL].Add(applianceName, appliance);
            // Parenting under the manager keeps the tool alive through step scene changes, because
            // the manager is DontDestroyOnLoad.
            appliance.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Determines whether the appliance is a persistant object within the game manager.
    /// </summary>
    /// <returns><c>true</c> if this appliance is a persistant object; otherwise, <c>false</c>.</returns>
    /// <param name="toolName">Appliance name.</param>
    public virtual bool IsPersistentTool(string toolName)
    {        
        return m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.APPLIANCE_TOOL) &&
            m_PersistentItems[BakingEnums.eComponentTypes.APPLIANCE_TOOL].ContainsKey(toolName);
    }

    #endregion
    #endregion

    #region Misc Functions

    /// <summary>
    /// Destroys the item.
    /// </summary>
    /// <param name="recipeItem">Recipe item.</param>
    /// <param name="itemType">Item type.</param>
    public virtual void DestroyItem(RecipeItem recipeItem, BakingEnums.eComponentTypes itemType)
    {
        // Removes the entry under the item's own ItemID, then destroys the GameObject whether or
        // not it was registered.
        if (m_PersistentItems.ContainsKey(itemType))
        {
            m_PersistentItems[itemType].Remove(recipeItem.ItemID);
        }
        Destroy(recipeItem.gameObject);
    }

    public virtual void DestroyItem(RecipeItem recipeItem)
    {
        foreach (KeyValuePair<BakingEnums.eComponentTypes, Dictionary<string, RecipeItem>> componentDict in m_PersistentItems)
        {
            foreach (var component in componentDict.Value)
            {
                if (component.Value.ItemID == recipeItem.ItemID)
                {
                    componentDict.Value.Remove(recipeItem.ItemID);
                    // The break is needed because removing an entry invalidates the inner
                    // enumerator; the outer loop goes on to check the other types.
                    break;
                }
            }
        }
        Destroy(recipeItem.gameObject);
    }
        /// <summary>
    /// Exits the recipe scene and switches you back to the main menu
    /// </summary>
    public void ExitRecipe(bool playerAbandonned = false)
    {
        Dictionary<string, object> endRecipeParameters = new Dictionary<string, object>();
        endRecipeParameters.Add(RECIPE_END_EVENT_KEY, (playerAbandonned ? eEndEvents.STOPPED : eEndEvents.FINISHED));

        if(m_Recipe != null)
        {
            // Kept so LastRecipeName can still answer after UnloadRecipe clears m_Recipe.
            m_LastRecipeName = m_Recipe.RecipeName;
            if (!playerAbandonned) 
            {
                // Only a finished run clears the first-time-user flag; abandoning leaves it as it
                // was.
                m_Recipe.IsFirstTimeUserExperience = false;
            }
        }
        
        string flowAction = DEFAULT_END_FLOW_ACTION;

		bool isExiting = true;

        // Unsaved step counts are dropped on exit; they survive only if SaveItemsToDisk ran before
        // this.
        m_SavedItems.Clear();
        // The flag is read and then reset, so the next recipe starts without a completed special
        // order.
        endRecipeParameters.Add(SPECIAL_ORDER_STATUS, m_CompletedSpecialOrder);
        m_CompletedSpecialOrder = false;

        if (isExiting)
        {
            // Exiting only triggers the flow action; the recipe and persistent items stay loaded
            // until Dispose runs, for example through EndRecipe.
            FlowManager.Instance.TriggerAction(flowAction, endRecipeParameters, null, LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// resets the singleton to give free space and also finish the managers and avoid the whole scene layering issue
    /// </summary>
    public static void EndRecipe()
    {
        // Checking IsInstanceNull avoids the Instance getter building a new manager just to
        // dispose it.
        if (IsInstanceNull == false)
        {
            Instance.Dispose();
        }

        if (BakingPausePanelController.IsInstanceNull == false)
        {
            BakingPausePanelController.Instance.HideImmediately();
        }
    }

    /// <summary>
    /// Gets the ingredient unit to millimeter.
    /// </summary>
    /// <returns>The ingredient unit to millimeter.</returns>
    /// <param name="ingredient">Ingredient.</param>
    public float GetIngredientUnitToMillimeter(string ingredient)
    {
        // Unknown ingredient names fall back to a factor of 50.
        if (m_Ingredients.ContainsKey(ingredient))
        {
			return m_Ingredients[ingredient].UnitToMl;
        }

        return 50.0f;
    }

    /// <summary>
    /// Adds the ingredient to the list of currently used ingredients in recipe
    /// </summary>
    /// <param name="ingredientType">Ingredient type</param>
    /// <param name="quantity">Quantity</param>
    /// <param name="unit">Unit</param>
    public void AddIngredientToRecipe(string ingredientType, float quantity, BakingEnums.eIngredientUnit unit)
    {
        // The first add creates the entry with the given unit; later adds only raise the quantity
        // and ignore the unit argument.
        if (m_RecipeIngredients.ContainsKey(ingredientType) == false)
        {
            m_RecipeIngredients.Add(ingredientType, new RecipeIngredient(ingredientType, quantity, unit));
        }
        else
        {
            RecipeIngredient tempItem = m_RecipeIngredients[ingredientType];
            tempItem.AddQuantity(quantity);
            m_RecipeIngredients[ingredientType] = tempItem;
        }
    }

    /// <summary>
    /// Removes ingredient from list of current ingredients used in recipe.
    /// </summary>
    /// <param name="ingredientType">Ingredient type</param>
    /// <param name="quantity">Quantity</param>
    public void RemoveIngredientFromRecipe(string ingredientType, float quantity)
    {
        if (m_RecipeIngredients.ContainsKey(ingredientType) == true)
        {
            // Once the quantity drops to zero or below, the entry is deleted, so every entry left
            // in the dictionary holds a positive amount; for example, 100 minus 100 removes it.
            m_RecipeIngredients[ingredientType].Quantity -= quantity;
            if (m_RecipeIngredients[ingredientType].Quantity <= 0.0f)
            {
                m_RecipeIngredients.Remove(ingredientType);
            }
        }
    }

	/// <summary>
	/// Gets the recipe category maximum quantity.
	/// </summary>
	/// <returns>The recipe category maximum quantity.</returns>
	/// <param name="category">Category</param>
	public float GetRecipeCategoryMaxQuantity(BakingEnums.eIngredientCategory category)
	{
		// Sums the current recipe totals for one category through BakingUtils.GetQuantity.
		return BakingUtils.GetQuantity(m_RecipeIngredients, category, true);
	}

    /// <summary>
    /// Registers the recipe item.
    /// </summary>
    /// <param name="itemName">Item name.</param>
    /// <param name="item">Item.</param>
    public virtual void RegisterRecipeItem(string itemName, object item)
    {
        // Only GenericBowl items are stored, under the BOWL type; registering a name again
        // replaces the stored bowl, and any other item type is ignored.
        if (item is GenericBowl)
        {
            if(m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.BOWL) == false)
            {
                m_PersistentItems.Add(BakingEnums.eComponentTypes.BOWL, new Dictionary<string, RecipeItem>());
            }

            if(m_PersistentItems[BakingEnums.eComponentTypes.BOWL].ContainsKey(itemName))
            {
                m_PersistentItems[BakingEnums.eComponentTypes.BOWL][itemName] = item as GenericBowl;
            }
            else
            {
                m_PersistentItems[BakingEnums.eComponentTypes.BOWL].Add(itemName, item as GenericBowl);
            }
        }
    }

    /// <summary>
    /// Unregisters the recipe item.
    /// </summary>
    /// <param name="itemName">Item name.</param>
    /// <param name="item">Item.</param>
    public virtual void UnregisterRecipeItem(string itemName, object item)
    {
        // Only GenericBowl items are removed, matching what RegisterRecipeItem stores; the object
        // itself is not destroyed.
        if (item is GenericBowl)
        {
            if (m_PersistentItems.ContainsKey(BakingEnums.eComponentTypes.BOWL))
            {
                m_PersistentItems[BakingEnums.eComponentTypes.BOWL].Remove(itemName);
            }
        }
    }

    /// <summary>
    /// Checks if the current step is the last step in the recipe.
    /// </summary>
    /// <returns><c>True</c>, if the step is last, <c>False</c> otherwise.</returns>
    public virtual bool IsLastStep()
    {
        // Also returns true when no recipe is loaded; with 5 steps, index 4 gives 4 + 1 >= 5, so
        // it is the last step.
        return m_Recipe == null || m_CurrentRecipeStepIndex + 1 >= m_Recipe.NbRecipeSteps;
    }

    public virtual bool ContainsFoodColoring()
    {
        foreach (RecipeIngredient currentIngredientType in this.CurrentRecipeIngredients.Values)
        {
            if (currentIngredientType.IngredientType.Contains(FOOD_COLORING_PREFIX) == true)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Persistent Functions

    /// <summary>
    /// Loads all persistent objects at the current step
    /// </summary>
    public void LoadStepPersistantObject()
    {
        // Assumes a current step exists, and registers every component of that step that is not
        // yet persistent.
        foreach (string componentName in GetCurrentRecipeStep().StepComponents.Keys)
        {
            LoadStepPersistantObject(componentName);
        }
    }

    /// <summary>
    /// Loads the step persistant object.
    /// </summary>
    /// <param name="componentName">Component name.</param>
    public RecipeItem LoadStepPersistantObject(string componentName)
    {
        var recipeComponent = GetRecipeComponent(componentName);
        if (recipeComponent != null)
        {
            // An ID that is already registered is not reloaded, and in that case the method
            // returns null rather than the existing item.
            if (m_PersistentItems[recipeComponent.ComponentType].ContainsKey(recipeComponent.ID) == false)
            {
                // The prefab comes from a folder name derived from the component type's enum name
                // through BakingUtils.EnumToAssetName.
                RecipeItem item = RecipeAssetsLoader.LoadAssetItem<RecipeItem>(recipeComponent.PrefabName, BakingUtils.EnumToAssetName(recipeComponent.ComponentType.ToString()));
                if (item != null)
                {
                    item.ItemID = recipeComponent.ID;
                    item.CopyFromID = recipeComponent.CopyFrom;
                    item.transform.parent = this.transform;
                    // Z is flattened to 0 and x and y are kept from the prefab.
                    item.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, 0);
                    // The item is stored inactive, so it stays hidden until other code enables it.
                    item.gameObject.SetActive(false);
                    m_PersistentItems[recipeComponent.ComponentType].Add(recipeComponent.ID, item);
                }
                // Returns the loaded item, or null when the asset could not be loaded; a null item
                // is not registered.
                return item;
            }
        }
        return null;
    }
    #endregion

    #region Handle Save Function

    /// <summary>
    /// Adds the items to save items list.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="step">Step.</param>
    public virtual void AddToSaveItemList(string item, string step)
	{
		if(m_SavedItems.ContainsKey(item + step))
		{
			// Convert.ToInt32 accepts the stored value whether it is a boxed int or some other
			// numeric type.
			m_SavedItems[item + step] = Convert.ToInt32(m_SavedItems[item + step]) + 1;
		}
		else
		{
			m_SavedItems.Add(item + step, 1);
		}
	}


    /// <summary>
    /// Removes items from the save item list.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="step">Step.</param>
    public virtual void RemoveFromSaveItemList(string item, string step)
	{
		if (m_SavedItems.ContainsKey(item + step))
		{
			// Counts down and drops the key when it reaches zero or below, so a removal without a
			// matching add does nothing.
			int newValue = Convert.ToInt32(m_SavedItems[item + step]) -1;

			if(newValue <= 0)
			{
				m_SavedItems.Remove(item + step);
			}
			else
			{
				m_SavedItems[item + step] = newValue;
			}
		}
	}

	public virtual void SaveItemsToDisk()
	{
		// Stored under the upper-cased recipe name followed by _SAVED_DATA, which is the same key
		// GetItemsFromStep builds; it needs a loaded recipe.
		SaveManager.Instance.Save(string.Format("{0}_SAVED_DATA", m_Recipe.RecipeName.ToUpper()), SolnoLin.jsonEncode(m_SavedItems, false, false));
	}

	public string[] GetItemsFromStep(string recipeName, string stepName)
	{
		string key = string.Format("{0}_SAVED_DATA", recipeName.ToUpper());
		// A missing key loads an empty string; the method returns null whenever the decoded data
		// is not a Hashtable.
		string jsonData = SaveManager.Instance.Load(key, string.Empty);
		Hashtable jsonDict = SolnoLin.jsonDecode(jsonData) as Hashtable; 

		if (jsonDict == null)
		{
			return null;
		}

		string itemName = string.Empty;
		List<string> itemArray = new List<string>();
		foreach (string type in jsonDict.Keys)
		{
			// Matching is by substring, so any key that contains stepName counts, and every
			// occurrence of stepName is removed to get the item name; for example, "EggMix" = 2
			// with step "Mix" yields "Egg", "Egg".
			if (type.Contains(stepName))
			{
				itemName = type.Replace(stepName, string.Empty);
				// Each item name is repeated once for each count, so the array encodes quantities
				// by repetition.
				for (int i = 0; i < Convert.ToInt32(jsonDict[type]); ++i)
				{
					itemArray.Add(itemName);
				}
			}
		}
		return itemArray.ToArray();
	}
    #endregion


    #region Events
    /// <summary>
    /// Raises the step opening event.
    /// </summary>
    public void OnStepOpening()
    {
        // Handlers receive the current step as the sender and null event args.
        if (OnRecipeStepStarted != null)
        {
            OnRecipeStepStarted(GetCurrentRecipeStep(), null);
        }
    }

    /// <summary>
    /// Raises the step closing event.
    /// </summary>
    public void OnStepClosing()
    {
        if (OnRecipeStepClosing != null)
        {
            OnRecipeStepClosing(GetCurrentRecipeStep(), null);
        }
    }

    /// <summary>
    /// Raises the on item added to recipe event.
    /// </summary>
    /// <param name="item">Item.</param>
    public void OnItemAddedToRecipe(string item)
    {
        // The item argument is not passed on; handlers get only the current step.
        if (OnAddedItemsChanged != null)
        {
            OnAddedItemsChanged(GetCurrentRecipeStep(), null);
        }
    }

    /// <summary>
    /// Raises the on item removed from recipe event.
    /// </summary>
    /// <param name="item">Item.</param>
    public void OnItemRemovedFromRecipe(string item)
    {
        // Fires the same event as an addition, so listeners cannot tell an add from a remove.
        if (OnAddedItemsChanged != null)
        {
            OnAddedItemsChanged(GetCurrentRecipeStep(), null);
        }
    }

	#endregion


    #region Private Functions

    /// <summary>
    /// Clear the game manager callbacks
    /// </summary>
    void UnloadGameManagers()
    {
		// Each controller is checked with IsInstanceNull first, so tearing down never creates a
		// controller that did not exist.
		if (BakingVOController.IsInstanceNull == false)
        {
            BakingVOController.Instance.UnloadVOWindow();
        }

		if (BakingPausePanelController.IsInstanceNull == false)
		{
			BakingPausePanelController.Instance.UnloadPausePanel();
		}
    }
		
    /// <summary>
    /// Clears all the persistent objects and values and unloads them from memory
    /// </summary>
    void UnloadPersistentObjects()
    {
        // DestroyImmediate removes items within this call rather than at the end of the frame; the
        // null check skips items whose objects are already destroyed.
        foreach (Dictionary<string, RecipeItem> componentType in m_PersistentItems.Values)
		{
            foreach (RecipeItem component in componentType.Values)
            {
                if (component != null)
                {
                    DestroyImmediate(component.gameObject);
                }
            }

            componentType.Clear();
        }

        // The type keys are removed too, so the per-type accessors return null until
        // InitializeComponentDictionnary runs again.
        m_PersistentItems.Clear();
    }

    /// <summary>
    /// Goes to the specified step in the recipe.
    /// </summary>
    /// <param name="index">The index of the step to go through.</param>
    /// <param name="isGoToNext">Is this navigating to the next step?</param>
    private void GoToStep(int index, bool isGoToNext = true, Dictionary<string, object> parameters = null)
	{
        Dictionary<string, object> parameterDict = new Dictionary<string, object>();

        RecipeStep step = m_Recipe.GetRecipeStep(index);
        // Skipping applies only when going back.
        if (isGoToNext == false && step != null)
        {
            // Walks back while the step asks to be skipped and stops at index 0 even if step 0
            // would skip; for example, from 5 with step 4 skipping and step 3 not, it lands on 3.
            while (step.ShouldSkipStepOnPrevious() == true && index > 0)
            {
                step = m_Recipe.GetRecipeStep(--index);
            }
        }

        if (step != null)
        {
            string sceneName = step.StepSceneName;
            // The index is committed only when a real step exists; a null step leaves the index as
            // it was and ends the recipe.
            m_CurrentRecipeStepIndex = index;

            parameterDict.Add("STEP", step);
            if (isGoToNext)
            {
                parameterDict.Add("STEP_NAVIGATION_KEY", "NEXT_STEP");
                // Parameters are attached only when moving forward; going back keeps whatever
                // parameters the step got earlier.
                step.StepParameters = parameters;
            }
            else
            {
                parameterDict.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
            }

            // The step's scene is loaded additively through FlowManager, with the step and the
            // navigation direction in the parameters.
            FlowManager.Instance.TriggerAction(sceneName, parameterDict, null, LoadSceneMode.Additive);
        }
        else
        {
            // A missing step, such as an index past the last one, finishes the recipe as a normal
            // completion.
            ExitRecipe();
        }
    }

    /// <summary>
    /// Adds all persistent objects to the component dictionnary
    /// </summary>
    private void InitializeComponentDictionnary()
    {
        // Makes sure each enum value has a dictionary, keeping any that already exist, so later
        // direct indexing by type works.
        foreach (BakingEnums.eComponentTypes componentType in Enum.GetValues(typeof(BakingEnums.eComponentTypes)))
        {
            if (m_PersistentItems.ContainsKey(componentType) == false)
            {
                m_PersistentItems.Add(componentType, new Dictionary<string, RecipeItem>());
            }
        }
    }

    /// <summary>
    /// Gets the recipe component which has the given ID
    /// </summary>
    /// <param name="componentName">Component name.</param>
    private RecipeComponent GetRecipeComponent(string componentName)
    {
        // Returns the first component with this ID in any type, or null when none matches.
        foreach (Dictionary<string, RecipeComponent> components in m_Recipe.Components.Values)
        {
            foreach (RecipeComponent component in components.Values)
            {
                if (component.ID == componentName)
                {
                    return component;
                }
            }
        }
        return null;
    }

    private void PrepareRecipeIngredients()
    {
        // Adds up quantities across every add-ingredients step, so an ingredient listed in two
        // steps with 100 and 50 gives a total of 150 in the unit of its first entry.
        for (int i = 0; i < m_Recipe.NbRecipeSteps; i++)
        {
            if (m_Recipe.GetRecipeStep(i) is AddIngredientsRecipeStep)
            {
                AddIngredientsRecipeStep step = m_Recipe.GetRecipeStep(i) as AddIngredientsRecipeStep;
                foreach (KeyValuePair<string, List<RecipeIngredient>> ingredients in step.ToAddIngredientsList)
                {
                    foreach (RecipeIngredient item in ingredients.Value)
                    {
                        AddIngredientToRecipe(ingredients.Key, item.Quantity, item.QuantityUnit);
                    }
                }
            }
        }
    }

    private static void LoadIngredients()
    {
        string filePath = PATH + "Ingredients";
        // The catalog is read as a TextAsset from Resources; when it is missing, an error is
        // logged and the catalog stays empty.
        TextAsset ingredients = Resources.Load(filePath) as TextAsset;
        if (ingredients == null)
        {
            Debug.LogError(" The path ingredients.xml doesn't exist ");
            return;
        }
        
        // The text is parsed with Mono's SecurityParser into a SecurityElement tree.
        var parser = new Mono.Xml.SecurityParser();
        parser.LoadXml(ingredients.text);

        var mBase = parser.ToXml();
        if (mBase != null)
        {
            var ingredientXmlList = mBase.GetElementsByTagName("ingredient");
            foreach (System.Security.SecurityElement element in ingredientXmlList)
            {
                string elementName = element.Attribute("name");
                bool isSingleItem = false;
                if (element.Attributes.ContainsKey(SINGLE_ITEM_ATTRIBUTE))
                {
                    // bool.Parse throws when the value is not "true" or "false", ignoring case.
                    isSingleItem = bool.Parse(element.Attribute(SINGLE_ITEM_ATTRIBUTE));
                }

                var attributeXmlList = element.GetElementsByTagName("attributes");
                Dictionary<string, string> attributesList = new Dictionary<string, string>();
                foreach (System.Security.SecurityElement item in attributeXmlList)
                {
                    // Each attributes child gives one name/value pair; a repeated name within one
                    // ingredient makes Add throw.
                    attributesList.Add(item.Attribute("name"), item.Attribute("value"));
                }

                // The first ingredient with a given name is kept, and later ones are logged and
                // dropped.
                if (m_Ingredients.ContainsKey(elementName) == false) 
                {
					m_Ingredients.Add(elementName, new Ingredient(elementName, attributesList, isSingleItem));
                }
                else
                {
                    Debug.LogError("****** RecipeManager, LoadIngredients: " + elementName + " is not a valid ingredient as another ingredient has the same ID.");
                }
            }
        }
    }

	private void OnRecipeBegin()
	{		
		if (ConfigurationManager.Instance.GetBoolValue(STEP_SWITCH_CONFIGURATIONS_KEY, false))
		{
			// The step swap is applied to the loaded recipe before GoToStep(0), so step indices
			// reflect the new order from the start.
			Instance.Recipe.SwitchRecipeStepOrder(LUNCH_BOX_DRAWING_STEP_NICK_NAME, LUNCH_BOX_BACKGROUND_STEP_NICK_NAME);
		}

		m_LunchBoxBackgroundOnTopOfDrawing = ConfigurationManager.Instance.GetBoolValue(DRAWING_BACKGROUND_LAYER_SWAP_CONFIGURATIONS_KEY, false);

        // The challenge is shown again at the start of every recipe.
        m_HideChallenge = false;
        Telemetry.RecipeStarted(Recipe.RecipeName);
        // Exactly one of the paid and trial start events is sent for each recipe start, depending
        // on whether the user has purchased products.
        if (InAppStoreController.Instance.HasUserPurchasedProducts())
            Telemetry.RecipePaidStarted(Recipe.RecipeName);
        else
            Telemetry.RecipeTrialStarted(Recipe.RecipeName);
        Telemetry.RecipeStartTimer(Recipe.RecipeName);
		
		if (Recipe.CurrentSpecialOrder != null && Recipe.CurrentSpecialOrder.Requests != null)
		{
            // Only the requests that pass SpecialOrderRequestQuery.FilterItems are reported, one
            // telemetry event each.
            var filteredRequests = SpecialOrderRequestQuery.FilterItems(Recipe.CurrentSpecialOrder.Requests);
            foreach (SpecialOrderRequest request in filteredRequests)
			{
			    Telemetry.RecipeRequest(request.RequestValue);
			}
		}
	}

    #endregion
}
