/// <summary>
/// Hears what the player does with the items of a step's tray: taps one, drags one out, drops one.
/// </summary>
public interface IBakingTrayListener
{
	void OnItemTouchTap(ItemContainer itemContainer);

	void OnItemTouchDrag(ItemContainer itemContainer);

	void OnItemTouchDrop(ItemContainer itemContainer);
}
