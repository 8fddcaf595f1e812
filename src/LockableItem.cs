using UnityEngine;

/// <summary>
/// An item that a store pack unlocks.
/// </summary>
public class LockableItem : MonoBehaviour
{
	#region Public Methods
	/// <summary>
	/// Whether the player may use the item: it belongs to no pack, or to a free pack, or to a pack that is bought.
	/// </summary>
	public static bool IsItemUnlocked(string itemName)
	{
		string pack = PackDefinition.Instance.GetPackForItem(itemName);
		return pack == null || PackDefinition.Instance.IsPackFree(pack) || InAppStore.Instance.IsProductUnlocked(pack) || InAppStore.Instance.IsProductUnlocked(GameConstants.UNLOCK_ALL);
	}
	#endregion
}
