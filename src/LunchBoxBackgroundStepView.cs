/*
 * Runs the background-picking step. When the step starts, the item tray opens and the next button
 * shows. Tapping an item applies it to the lunchbox's background layer, or plays the gift sequence
 * when the item is neither a default item nor unlocked.
 */
using UnityEngine;
using System.Security;

public class LunchBoxBackgroundRecipeStep : LunchBoxCustomizationRecipeStep
{
    public LunchBoxBackgroundRecipeStep(SecurityElement child): base(child) {}
}

/// <summary>
/// Closes the generic view over the plain background recipe step.
/// </summary>
public class LunchBoxBackgroundStepView : LunchBoxBackgroundStepView<LunchBoxBackgroundRecipeStep>
{
    public LunchBoxBackgroundStepView(){}    
}

public class LunchBoxBackgroundStepView<T> : LunchBoxCustomizationStepView<T> where T : LunchBoxBackgroundRecipeStep
{
	// ========================================================================= //
	public LunchBoxBackgroundStepView(){}
	// ========================================================================= //
	protected override void OnStepStarted()
	{
		base.OnStepStarted();
		m_TrayController.OpenTray();
        ShowNextButton();
    }
	// ========================================================================= //
    public override void OnItemTouchTap(ItemContainer itemContainer)
    {
        base.OnItemTouchTap(itemContainer);

        // An item can be used when it is a default item or its achievement is complete.
        bool itemHasBeenPurchased = RewardManager.IsAchievementComplete(itemContainer.m_ItemId);
        bool isDefaultItem = RewardManager.IsDefaultItem(itemContainer.m_ItemId);
        
        if (isDefaultItem || itemHasBeenPurchased)
        {
            CurrentLunchboxManager.BackgroundLayer.SwitchBackground(itemContainer.m_ItemId);
        }
        else
        {
            PlayGiftSelectedSequence();            
        }
    }
    // ========================================================================= //
}
