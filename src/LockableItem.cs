using UnityEngine;

/// <summary>
/// An item that a store pack unlocks.
/// </summary>
public class LockableItem : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected string m_ItemName = string.Empty;
	#endregion

	#region Properties
	public string ItemName
	{
		get { return m_ItemName; }
	}

	/// <summary>
	/// Whether the pack of this item leaves it usable.
	/// </summary>
	public bool IsItemPackUnlocked
	{
		get { return IsItemUnlocked(m_ItemName); }
	}
	#endregion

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
