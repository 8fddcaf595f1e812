/// <summary>
/// The game's lockable items: an item or a pack is unlocked by buying its pack, or the pack that unlocks everything.
/// </summary>
public class NorleRiaLockableItem : LockableItem
{
	#region Public Methods
	/// <summary>
	/// Whether the pack is bought (or the pack that unlocks everything); a free pack is not, by this test.
	/// </summary>
	public static bool IsPackUnlocked(string packName)
	{
		return InAppStore.Instance.IsProductUnlocked(packName) || InAppStore.Instance.IsProductUnlocked(GameConstants.UNLOCK_ALL);
	}
	#endregion
}
