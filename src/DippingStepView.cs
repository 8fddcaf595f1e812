using UnityEngine;

/// <summary>
/// Step view for a dipping recipe step.
/// </summary>
public class DippingStepView : DippingStepView<DippingRecipeStep>
{}
