/// <summary>
/// View for the AddToAnchorsAndAssembleRecipeStep.cs. You can use this if there isn't a
/// custom view created for the step.
/// </summary>
public class AddToAnchorsAndAssembleStepView : AddToAnchorsAndAssembleStepView<AddToAnchorsAndAssembleRecipeStep>
{
}
