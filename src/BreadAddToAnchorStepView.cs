/// <summary>
/// Before placing an item, checks the special-order request and sends a denied event if the check
/// fails. After placing, when a Sandwich recipe item exists and the item id contains Bread, it
/// gives the id to the sandwich's bread sprites and sends an added event.
/// </summary>
public class BreadAddToAnchorStepView : BreadAddToAnchorStepView <BreadAddToAnchorRecipeStep> {}

public class BreadAddToAnchorStepView<T> : AddToAnchorsStepView<T> where T: BreadAddToAnchorRecipeStep
{
	/// <summary>
	/// Public event name, sent with the item id as data.
	/// </summary>
	public const string EVENT_ITEM_ADDED_TO_ANCHOR = "ADDED_TO_ANCHOR";
	
	private const string SANDWICH_RECIPE_ITEM_NAME = "Sandwich";
	
	private const string BREAD_ITEM_IDENTIFIER  = "Bread";
		//===========================================================================================================================================
	protected override void LoadAndPlaceItem(ItemContainer itemContainer, RecipeItemAnchor anchor)
	{
		// A failed check sends the denied event with no data and places nothing.
		if(!SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId))
		{
			SendEvent(ADD_ITEM_DENIED_EVENT_NAME, null);
			return;
		}
		
		base.LoadAndPlaceItem(itemContainer, anchor);
		
        // Deal with any special instructions particular to the Sandwich recipe.
        Sandwich sandwich = RecipeManager.Instance.GetRecipeItem(SANDWICH_RECIPE_ITEM_NAME) as Sandwich;
		// Contains is case-sensitive, so only ids containing Bread in that case match.
		if(sandwich != null && itemContainer.m_ItemId.Contains(BREAD_ITEM_IDENTIFIER))
		{
			sandwich.SetBreadSprites( itemContainer.m_ItemId );
			SendEvent( EVENT_ITEM_ADDED_TO_ANCHOR, itemContainer.m_ItemId );
		}

	} // end LoadAndPlaceItem().
}
