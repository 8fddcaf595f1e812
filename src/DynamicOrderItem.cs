/*
 * Pairs an item name with a locked flag. The constructor's value stays until UpdateLockedStatus
 * re-reads it from LockableItem.
 */
using UnityEngine;

public class DynamicOrderItem 
{
	protected string m_ItemName;
	protected bool m_IsItemLocked;

	public DynamicOrderItem(string itemName, bool isLocked)
	{
		m_ItemName = itemName;
		m_IsItemLocked = isLocked;
	}

	public string ItemName
	{
		get { return m_ItemName; }
	}

	public bool IsItemLocked
	{
		get { return m_IsItemLocked; }
	}

	public void UpdateLockedStatus()
	{
		// Locked is the inverse of LockableItem's unlocked check for this name.
		m_IsItemLocked = !LockableItem.IsItemUnlocked(m_ItemName);
	}
}
