using UnityEngine;

public class SandwichSplitStepView : SandwichSplitStepView<SandwichSplitRecipeStep> {}
public class SandwichSplitStepView<T> : RecipeStepView 
where T : SandwichSplitRecipeStep
{
}
