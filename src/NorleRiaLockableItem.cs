/// <summary>
/// The game's lockable item: beside an item's own pack, it tells whether a store pack is bought, alone or through
/// the pack that unlocks everything.
/// </summary>
public class NorleRiaLockableItem : LockableItem
{
	#region Public Methods
	public static bool IsPackUnlocked(string packId)
	{
		return InAppStore.Instance.IsProductUnlocked(packId) || InAppStore.Instance.IsProductUnlocked(GameConstants.UNLOCK_ALL);
	}
	#endregion
}
