/// <summary>
/// Non-generic form of the lunchbox payoff view, fixed to LunchBoxPayoffRecipeStep.
/// </summary>
public class LunchBoxPayoffStepView : LunchBoxPayoffStepView<LunchBoxPayoffRecipeStep>
{
}
