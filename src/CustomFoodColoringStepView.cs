/*
 * Customizes the food coloring step so that each added drop is tracked and the step ends once
 * enough drops are in. When the view loads, it moves a bowl held under "TransferCupcakePot" to a
 * fixed starting position and turns it on. Picking a color loads one food coloring object per
 * color, tints it from the game's color palette and registers it with the base view. Each drop
 * goes to the recipe manager, the bowl and the step's added items, and the step's total becomes
 * the drop count. Update compares that count with the step's required drops and calls OnStepFinish
 * a single time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// View class for the CustomFoodColoringRecipeStep.cs. Custom Add Food Coloring RecipeStep that adds additional data for food coloring.
/// </summary>
public class CustomFoodColoringStepView : CustomFoodColoringStepView<CustomFoodColoringRecipeStep>
{

}



/// <summary>
/// Generic view that does the work. The base class is closed over AddFoodColoringRecipeStep, so
/// m_RecipeStep is typed by the base and not by T.
/// </summary>
public class CustomFoodColoringStepView<T> : AddFoodColoringStepView<AddFoodColoringRecipeStep> where T : CustomFoodColoringRecipeStep
{

    static readonly Vector3 STARTING_POSITION = new Vector3(1200.0f, 0.0f, 0.0f);
    const string FOOD_COLORING_OBJECT = "FoodColoring";

    /// <summary>
    /// Combined color ingredient name set in LoadFoodColoringObject. AddFoodColoring then uses it
    /// as the key for the recipe, the bowl and the step.
    /// </summary>
    private string m_FoodColoringName = null;

    /// <summary>
    /// Drop total for the current color, copied from the step's AddedItems after each drop.
    /// </summary>
    private int m_NumberOfDropsAdded = 0;

    /// <summary>
    /// Latch that keeps OnStepFinish from firing again on later frames once the threshold is met.
    /// </summary>
    private bool m_StepFinished = false;


    protected override void Update()
    {
        base.Update();

        // With three required drops, the frame after the third drop sees 3 >= 3, sets the latch
        // and finishes. Every later frame skips the block.
        if (!this.m_StepFinished && this.m_RecipeStep != null && this.m_NumberOfDropsAdded >= this.m_RecipeStep.NumberOfRequiredDrops)
        {
            this.m_StepFinished = true;
            this.OnStepFinish();
        }
    }

    protected override void OnStepViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnStepViewLoaded(parameters);

        // The key is checked first so the dictionary indexer can't throw when this recipe has no
        // such bowl.
        if (RecipeManager.Instance.BowlsInRecipe.ContainsKey("TransferCupcakePot"))
        {
            Bowl bowl = RecipeManager.Instance.BowlsInRecipe["TransferCupcakePot"] as Bowl;
            bowl.transform.position = STARTING_POSITION;
            bowl.gameObject.SetActive(true);
        }

    }

    protected override void LoadFoodColoringObject(ItemContainer itemContainer)
    {
        string color = itemContainer.m_ItemId;

        // An item with no id loads nothing, and the current selection stays as it was.
        if (string.IsNullOrEmpty(color))
        {
            return;
        }

        // For example, an item id of "Red" gives "FoodColoringRed". The same name is used for the
        // ingredient, the bowl and the step's items.
        string colorIngredientName = FOOD_COLORING_OBJECT + itemContainer.m_ItemId;

        FoodColoringIngredientObject instance = null;

        // A new object is loaded only when nothing is selected yet or the selected ingredient has
        // a different name. Picking the same color again leaves instance null, so nothing changes.
        if (this.m_SelectedFoodColoringIngredient == null || this.m_SelectedFoodColoringIngredient.RecipeIngredient.IngredientType.CompareTo(colorIngredientName) != 0)
        {
            instance = RecipeAssetsLoader.LoadAssetItem<FoodColoringIngredientObject>(FOOD_COLORING_OBJECT, string.Empty);

            instance.gameObject.transform.position = STARTING_POSITION;
            this.m_FoodColoringName = colorIngredientName;
            this.SetColor(color, instance.gameObject);

            // The ingredient is named with the combined name, so the check above matches it on the
            // next pick of the same color.
            instance.RecipeIngredient = new RecipeIngredient(this.m_FoodColoringName, 3, BakingEnums.eIngredientUnit.DROP);
        }

        if (instance != null)
        {
            // Registers the new object as the selection only when one was loaded on this call.
            this.OnSetFoodColoringColor(instance);
        }
    }

    protected override void AddFoodColoring()
    {
        string coloringName = this.m_FoodColoringName;

        // When the chosen color isn't in the bowl yet, the bowl's coloring is cleared first, so
        // the bowl holds one color at a time.
        if (!this.m_Bowl.FoodColoringIngredients.ContainsKey(coloringName))
        {
            this.m_Bowl.ClearFoodColoring();
        }

        RecipeManager.Instance.AddIngredientToRecipe(coloringName, 1, this.m_SelectedFoodColoringIngredient.RecipeIngredient.QuantityUnit);

        this.m_Bowl.AddFoodColoring(coloringName, 1);

        this.AddItem(coloringName, 1);

        // Reads the running total after AddItem has added this drop. For example, 2 earlier drops
        // plus this one gives 3. The float total is truncated to an int.
        this.m_NumberOfDropsAdded = (int)this.m_RecipeStep.AddedItems[coloringName];

        // The Next button shows here at the threshold. OnStepFinish is called separately from
        // Update.
        if (this.m_NumberOfDropsAdded >= this.m_RecipeStep.NumberOfRequiredDrops)
        {
            this.ShowNextButton();
        }

        if (this.m_RandomDropsSFX != null && this.m_RandomDropsSFX.Length > 0)
        {
            // The int overload of Random.Range leaves out its upper bound, so index runs from 0 to
            // Length - 1.
            int index = Random.Range(0, this.m_RandomDropsSFX.Length);
            if (null != this.m_RandomDropsSFX[index])
            {
                AudioManager.Instance.PlaySFX(this.m_RandomDropsSFX[index]);
            }
        }
    }

    protected override void OnIngredientDisplayed()
    {
        base.OnIngredientDisplayed();
        this.m_SelectedFoodColoringIngredient.StartPulsing();
    }

    /// <summary>
    /// Applies the palette's highlight, base and outline colors through one shader to the child
    /// sprite, the drop and the splash particle. The object stays untinted unless the color id is
    /// in GAME_COLORS and both components are found.
    /// </summary>
    private void SetColor(string colorItemId, GameObject obj)
    {
        LandanoSprite cap = obj.GetComponentInChildren<LandanoSprite>();
        CustomFoodColoringIngredientObject colorObj = obj.GetComponent<CustomFoodColoringIngredientObject>();

        if (GameConstants.GAME_COLORS.ContainsKey(colorItemId) && cap != null && colorObj != null)
        {
            ColorPalette colors = GameConstants.GAME_COLORS[colorItemId];
            Color highlight = colors.m_ColourHighlight;
            Color baseColor = colors.m_ColourBase;
            Color outline = colors.m_ColourOutline;
            Shader giftBoxColoringShader = Shader.Find("TelraTia/GiftBoxColouring");

            // Reading Renderer.material gives this object its own material instance, so the tint
            // doesn't reach other objects that share the prefab's material.
            cap.GetComponent<Renderer>().material.shader = giftBoxColoringShader;
            cap.GetComponent<Renderer>().material.SetColor("_HighlightColor", highlight);
            cap.GetComponent<Renderer>().material.SetColor("_BaseColor", baseColor);
            cap.GetComponent<Renderer>().material.SetColor("_OutlineColor", outline);

            if (colorObj.m_Drop != null)
            {
                LandanoSprite drop = colorObj.m_Drop.gameObject.GetComponent<LandanoSprite>();

                if (drop != null)
                {
                    drop.GetComponent<Renderer>().material.shader = giftBoxColoringShader;
                    drop.GetComponent<Renderer>().material.SetColor("_HighlightColor", highlight);
                    drop.GetComponent<Renderer>().material.SetColor("_BaseColor", baseColor);
                    drop.GetComponent<Renderer>().material.SetColor("_OutlineColor", outline);
                }
            }

            if (colorObj.m_SplashParticle != null)
            {
                Renderer particle = colorObj.m_SplashParticle.GetComponent<Renderer>();

                if (particle != null)
                {
                    particle.material.shader = giftBoxColoringShader;
                    particle.material.SetColor("_HighlightColor", highlight);
                    particle.material.SetColor("_BaseColor", baseColor);
                    particle.material.SetColor("_OutlineColor", outline);
                }
            }
        }
    }
}
