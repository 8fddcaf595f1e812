/// <summary>
/// An ingredient that the player taps instead of dragging: a tap while it rests sends it to the bowl's add anchor,
/// where it is poured as a dragged one is. A touch neither lifts nor drags it.
/// </summary>
public class NonMeltingTappableIngredientObject : IngredientObject
{
	#region Protected Methods
	protected override void OnValidTouchBegan()
	{
	}

	protected override void OnTouchMoved()
	{
	}

	protected override void OnTouchEnd()
	{
		if (m_CurrentState == eIngredientObjectState.IDLE)
		{
			NotifyObservers(eIngredientObjectEvent.TAPPED);
			MoveToAnchorPosition(m_BowlAnchor);
		}
	}
	#endregion
}
