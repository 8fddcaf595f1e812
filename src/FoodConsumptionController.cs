using UnityEngine;

public class FoodConsumptionController : Observer
{
    private const string EATABLE_CANVAS_PATH = "Prefabs/LunchboxCustomization/EatableFoodCanvas";
    private const string DRINKABLE_ITEM_PATH = "Prefabs/LunchboxCustomization/DrinkableItem";
    private const string MATERIAL_TEXTURE_PROPERTY = "_SrcTex";
    private const float FOOD_INSIDE_LUNCH_BOX_Z = -2.0f;
    // Delegate to let someone else know that you are already done with the food.
    public delegate void OnConsumptionComplete();

    [SerializeField]
    private LunchBoxEatingObjectLoader m_EatingObjectLoader;
    [SerializeField]
    private CyclingAnimationHint m_ConsumptionHint;

    private string m_RecipeName = string.Empty;
    private RecipeEatingData m_RecipeEatingItem;
    private LunchboxDrinkingItem m_RecipeDrinkingItem;
    private OnConsumptionComplete m_OnConsumptionComplete;

    public CyclingAnimationHint ConsumptionHint
    {
        get{ return m_ConsumptionHint; }
    }

    // Update is called once per frame.
    private void Update()
    {
        if (PauseManager.Instance.IsPaused)
            return;
    }

    #region Notifyer util

    /**
    * When we get a notification from the object being consumed, we restart the hint timer
    * and check whether the consumption has been completed.
    */
    public override void OnNotify (ISubject subject, object args)
    {
        base.OnNotify (subject, args);

        if (subject is CanvasEvaluation)
        {
            //restart counter since a new brush stroke has been completed
            m_ConsumptionHint.RestartHintTimer();

            CanvasEvaluation evaluation = subject as CanvasEvaluation;
            if (evaluation.IsCompleted)
                RecipeCompletedFood();
        }
        else if (subject is LunchboxDrinkingItem)
        {
            //restart counter since a new brush stroke has been completed
            m_ConsumptionHint.RestartHintTimer();

            LunchboxDrinkingItem dataFromDrinking = subject as LunchboxDrinkingItem;
            if (dataFromDrinking.IsCompleted)
                RecipeCompletedDrink();
        }
    }
    #endregion

    #region Hooks to the calling class

    /**
     * Load an eating object based on the recipe name and parent it to the specified transform.
     * */
    public void LoadConsumptionItem( string recipeName, Transform parent )
    {
        m_RecipeName = recipeName;

        switch (recipeName)
        {
            case "Cupcake":
                m_RecipeEatingItem = CreateEatingData( Resources.Load( EATABLE_CANVAS_PATH ), parent );
                m_EatingObjectLoader.m_CupcakeAnchor = m_RecipeEatingItem.m_AssetAnchor;
                LoadFood();
                break;

            case "Kebabs":
                m_RecipeEatingItem = CreateEatingData( Resources.Load( EATABLE_CANVAS_PATH ), parent );
                m_EatingObjectLoader.m_KebabAnchor = m_RecipeEatingItem.m_AssetAnchor;
                LoadFood();
                break;

            case "Sandwich":
                m_RecipeEatingItem = CreateEatingData( Resources.Load( EATABLE_CANVAS_PATH ), parent );
                m_EatingObjectLoader.m_SandwichAnchor = m_RecipeEatingItem.m_AssetAnchor;
                LoadFood();
                break;

            case "Soup":
                LunchboxDrinkingItem drinkingItem = CreateDrinkingItem( Resources.Load( DRINKABLE_ITEM_PATH ), parent );
                m_EatingObjectLoader.m_SoupAnchor = drinkingItem.ToppingsAnchor;
                m_RecipeDrinkingItem = drinkingItem;
                LoadDrink();
                break;
        }
    }

    /**
     * Resets the canvas to be drawable again and reset the drink to its original color
     * */
    public void ResetConsumptionItem()
    {
        if( null != m_RecipeEatingItem )
        {
            m_RecipeEatingItem.m_FoodCanvasEvaluation.Reset();
            m_RecipeEatingItem.m_FoodEatingCanvas.Clear( new Color(0f, 0f, 0f, 0f) );
        }
        else if( null != m_RecipeDrinkingItem )
        {
            m_RecipeDrinkingItem.ColorBowlLiquid( m_RecipeDrinkingItem.LiquidColor );
        }
    }

    /**
     * Generates the Canvas checkpoints that are necesary to compare to actual strokes right now.
     * */
    public void GenerateEatingCanvasCheckpoints()
    {
        if( null != m_RecipeEatingItem && m_RecipeEatingItem.m_FoodEatingCanvas.IsEnabled )
        {
            m_RecipeEatingItem.m_FoodCanvasEvaluation.GenerateReadableTextureCheckpoints();
        }
    }


    /**
     * Enables or disables consumtion of the item instantiated.
     * */
    public void EnableConsumption( bool enableConsumption = true, OnConsumptionComplete onConsumptionComplete = null )
    {
        m_OnConsumptionComplete = onConsumptionComplete;
        
        if( null != m_RecipeEatingItem )
        {
            if( enableConsumption )
                m_RecipeEatingItem.m_FoodEatingCanvas.Enable(m_RecipeEatingItem.m_FoodRenderer.gameObject);
            else
                m_RecipeEatingItem.m_FoodEatingCanvas.Disable();
        }
        else if( null != m_RecipeDrinkingItem )
        {
            m_RecipeDrinkingItem.EnableDrinking( enableConsumption );
        }
    }

    /**
     * Enables or disables certain item visibility.
     * */
    public void DisplayConsumptionItem( bool display = true )
    {
        if( null != m_RecipeEatingItem )
        {
            m_RecipeEatingItem.gameObject.SetActive( display );
        }
        else if( null != m_RecipeDrinkingItem )
        {
            m_RecipeDrinkingItem.gameObject.SetActive( display );
        }
    }

    /**
     * Gets an instance of the current type of consumption item in use
     * */
    public GameObject GetConsumptionItem()
    {
        if( null != m_RecipeEatingItem )
        {
            return m_RecipeEatingItem.gameObject;
        }
        else if( null != m_RecipeDrinkingItem )
        {
            return m_RecipeDrinkingItem.gameObject;
        }

        return null;
    }
    #endregion

    #region External Functions

    /**
     * Creates a eating data prefab instance that will hold all the incoming data for the eating.
     */
    private RecipeEatingData CreateEatingData( Object eatableCanvasPrefab, Transform parent)
    {
        RecipeEatingData recipeEatingItem = ((GameObject)Instantiate( eatableCanvasPrefab )).GetComponent<RecipeEatingData>();
        recipeEatingItem.m_RecipeName = m_RecipeName;

        recipeEatingItem.transform.parent        = parent;
        recipeEatingItem.transform.localPosition = new Vector3( 0f, 0f, FOOD_INSIDE_LUNCH_BOX_Z );
        recipeEatingItem.transform.localScale    = new Vector3(1f, 1f, 1f);

        recipeEatingItem.m_FoodCanvasEvaluation.RegisterObserver(this);

        return recipeEatingItem;
    }

    /**
     * Creates an instance of a drinking item to hold the data that will be seen on RecipeEatingItem
     * */
    private LunchboxDrinkingItem CreateDrinkingItem( Object drinkingItemPrefab, Transform parent )
    {
        LunchboxDrinkingItem recipeDrinkingItem = ((GameObject)Instantiate( drinkingItemPrefab )).GetComponent<LunchboxDrinkingItem>();
        recipeDrinkingItem.m_RecipeName = m_RecipeName;

        recipeDrinkingItem.transform.parent        = parent;
        recipeDrinkingItem.transform.localPosition = new Vector3( 0f, 0f, FOOD_INSIDE_LUNCH_BOX_Z );
        recipeDrinkingItem.transform.localScale    = new Vector3(1f, 1f, 1f);

        recipeDrinkingItem.RegisterObserver(this);

        return recipeDrinkingItem;
    }

    private void RecipeCompletedDrink()
    {
        SaveManager.Instance.Remove( "SoupSavedColor" );
        SaveManager.Instance.Remove( "SoupSavedThermos" );

        if( null != m_OnConsumptionComplete )
            m_OnConsumptionComplete();
    }

    /**
     * This function removes the texture from the eatable item when its done so it can go away,
     * then lets the listener know that the consumption is complete.
     * */
    private void RecipeCompletedFood()
    {
        //delete the saved textures of this recipe.
        GenericFunctions.DeleteTextures(m_RecipeName);

        m_RecipeEatingItem.m_FoodRenderer.gameObject.SetActive(false);
        m_RecipeEatingItem.m_FoodRenderer.material.SetTexture( MATERIAL_TEXTURE_PROPERTY, null );
        m_RecipeEatingItem.m_FoodEatingCanvas.Disable();

        if( null != m_OnConsumptionComplete )
                m_OnConsumptionComplete();
    }
    #endregion

    #region Internal functions
    private void LoadFood()
    {
        Texture takeABiteTex = GenericFunctions.LoadTexture(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, m_RecipeName);
        m_EatingObjectLoader.LoadAssetsFor(m_RecipeName);
        takeABiteTex = Instantiate( takeABiteTex ) as Texture;
        m_RecipeEatingItem.m_FoodRenderer.material.SetTexture( MATERIAL_TEXTURE_PROPERTY, takeABiteTex );
        m_RecipeEatingItem.m_FoodRenderer.transform.localScale = new Vector3( takeABiteTex.width, takeABiteTex.height, 1 );
        m_RecipeEatingItem.gameObject.SetActive(false);
    }

    private void LoadDrink()
    {
        // Make sure that the bowl should have some stuffs in them
        Color bowlColor = Color.black;
        bowlColor = ColorExtensions.Parse( bowlColor, SaveManager.Instance.Load("SoupSavedColor", Color.black.ToString()) );
        string thermosSprite = SaveManager.Instance.Load("SoupSavedThermos", "Thermos1");

        if (bowlColor != Color.black)
        {
            m_EatingObjectLoader.LoadAssetsFor( m_RecipeName );
            
            m_RecipeDrinkingItem.SetToppings();
            m_RecipeDrinkingItem.ColorBowlLiquid( bowlColor );
            m_RecipeDrinkingItem.gameObject.SetActive( false );
        }

        m_RecipeDrinkingItem.SoupThermos.SwitchSprite( thermosSprite );
    }
    #endregion
}
