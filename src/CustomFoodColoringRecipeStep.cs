using System.Security;

/// <summary>
/// Custom Add Food Coloring RecipeStep that adds additional data for food coloring.
/// </summary>
public class CustomFoodColoringRecipeStep : AddFoodColoringRecipeStep
{
    /// <summary>
    /// Custom Add Food Coloring RecipeStep that adds additional data for food coloring.
    /// </summary>
    /// <param name="child">SecurityElement.</param>
    public CustomFoodColoringRecipeStep(SecurityElement child) : base(child)
    {

    }
}
