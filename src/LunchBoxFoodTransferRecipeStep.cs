using System.Security;

/// <summary>
/// The step that puts the recipe's food (its TransferObject component) into the lunch box (its ReceiverObject
/// component), which the player then closes by its latch.
/// </summary>
public class LunchBoxFoodTransferRecipeStep : RecipeStep
{
	#region Constructor
	public LunchBoxFoodTransferRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion
}
