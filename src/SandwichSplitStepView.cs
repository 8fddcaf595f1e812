/*
 * Step view for the sandwich split step, declared here with no members of its own.
 */
using UnityEngine;

public class SandwichSplitStepView : SandwichSplitStepView<SandwichSplitRecipeStep> {}
public partial class SandwichSplitStepView<T> : RecipeStepView<T>
where T : SandwichSplitRecipeStep
{
}
