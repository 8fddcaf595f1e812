/// <summary>
/// The view of a step that pours one bowl into another (see BowlTransferStepView&lt;T&gt;).
/// </summary>
public class BowlTransferStepView : BowlTransferStepView<BowlTransferRecipeStep>
{
}
