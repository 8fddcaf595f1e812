using UnityEngine;

/// <summary>
/// Cafeteria scroll data.
/// Sets the locked/unlocked/trial state for each item in the scroll view.
/// </summary>
public class CafeteriaScrollData : LockedScrollData
{
    #region Scroll data methods
    /// <summary>
    /// Feeds the component list.
    /// </summary>
    public override void FeedComponentList()
    {
        base.FeedComponentList();
        
        // Sort the list of items by their locked, trial and free state
        m_ComponentList.Sort(CompareItemsByLockedAndTrial);
    }
    #endregion

    #region Comparison methods
    /// <summary>
    /// Compares scrollDataItem1 and scrollDataItem2 and returns:
    ///     0 if scrollDataItem1 == scrollDataItem2
    ///     -1 if scrollDataItem1 goes before scrollDataItem2
    ///     1 if scrollDataItem1 goes after scrollDataItem2
    /// </summary>
    /// <param name="scrollDataItem1">Scroll data item1.</param>
    /// <param name="scrollDataItem2">Scroll data item2.</param>
    protected static int CompareItemsByLockedAndTrial(ScrollDataItem scrollDataItem1, ScrollDataItem scrollDataItem2)
    {
        int comparison = 0;

        // Check sanity
        if (scrollDataItem1 != null && scrollDataItem2 != null)
        {
            string recipe1 = scrollDataItem1.m_ItemId;
            string recipe2 = scrollDataItem2.m_ItemId;

            // Get the recipe products
            string product1 = GenericFunctions.MapRecipeNameToProductId(recipe1);
            string product2 = GenericFunctions.MapRecipeNameToProductId(recipe2);

            // Get the recipe number of trials
            int trial1 = SaveManager.Instance.Load(GenericFunctions.MapRecipeNameToTrialKey(recipe1), ConfigurationManager.Instance.GetIntValue(GameConstants.RECIPE_TRIAL_KEY, 0));
            int trial2 = SaveManager.Instance.Load(GenericFunctions.MapRecipeNameToTrialKey(recipe2), ConfigurationManager.Instance.GetIntValue(GameConstants.RECIPE_TRIAL_KEY, 0));

            // Check if the recipe is unlocked and fully playable or in trial mode
            bool locked1 = InAppStore.Instance.IsProductUnlocked(product1) || trial1 > 0;
            bool locked2 = InAppStore.Instance.IsProductUnlocked(product2) || trial2 > 0;

            // Check if the item is free
            bool free1 = GenericFunctions.IsPackFree(product1);
            bool free2 = GenericFunctions.IsPackFree(product2);

            if ((locked1 && !locked2) || (locked1 && free2))
            {
                comparison = 1;
            }
            else if ((!locked1 && locked2) || (locked2 && free1))
            {
                comparison = -1;
            }
            else
            {
                comparison = scrollDataItem1.name.CompareTo(scrollDataItem2.name);
            }
        }

        return comparison;
    }
    #endregion
}
