/*
 * Copies one bowl's contents into another as soon as the view opens, then ends the step without
 * any player input. The source bowl is the current step's component tagged TransferItem and the
 * destination is the one tagged TargetItem. After copying, the source item is destroyed. The
 * non-generic class fixes the step type to BowlCopyRecipeStep.
 */
using System.Security;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// Bowl copy step view.
/// </summary>
public class BowlCopyStepView : BowlCopyStepView<BowlCopyRecipeStep>
{
}

/// <summary>
/// Bowl copy step view.
/// </summary>
public class BowlCopyStepView<T> : RecipeStepView<T> where T : BowlCopyRecipeStep
{
    #region Constants

    /// <summary>
    /// Default target tag.
    /// </summary>
    protected const string DEFAULT_TARGET_TAG = "TargetItem";

    /// <summary>
    /// Transfer target tag.
    /// </summary>
    protected const string TRANSFER_TARGET_TAG = "TransferItem";

    #endregion

    #region RecipeStepView overriden methods

    /// <summary>
    /// Called when open is complete.
    /// </summary>
    protected override void OnViewOpened()
   	{
   		base.OnViewOpened();

        RecipeItem transferRecipeItem = RecipeManager.Instance.GetRecipeItem(
            RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(TRANSFER_TARGET_TAG)
        );

        RecipeItem defaultRecipeItem = RecipeManager.Instance.GetRecipeItem(
            RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(DEFAULT_TARGET_TAG)
        );

        // If either item is missing, nothing is copied or destroyed. If both exist but one is not
        // a Bowl, no copy happens but the source is still destroyed.
        if (transferRecipeItem != null && defaultRecipeItem != null)
        {
            Bowl newBowl = defaultRecipeItem as Bowl;
            Bowl transferItem = transferRecipeItem as Bowl;

            if (newBowl != null && transferItem != null)
            {
                newBowl.CopyContentFrom(transferItem);
                // The school yard serves the soup in the colour it has as it goes into the lunch box's thermos.
                SaveManager.Instance.Save(GameConstants.SOUP_SAVED_COLOR_KEY, newBowl.GetContentTint().ToString());
                // The destination's special ingredients are shown only after its contents have
                // been replaced by the copy.
                newBowl.ShowSpecialIngredients();
            }

            // Once the transfer is complete, destroy the "fake" item.
            RecipeManager.Instance.DestroyItem(transferRecipeItem);
        }

        // The step always finishes, whether or not the copy happened.
        OnStepFinish();
   	}

    #endregion
}
