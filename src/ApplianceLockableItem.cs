using UnityEngine;

/// <summary>
/// The lock of an appliance button: the item is the button's appliance, and its lock shows until the kitchen tools
/// pack is bought.
/// </summary>
public class ApplianceLockableItem : NorleRiaLockableItem
{
	#region Fields
	[SerializeField]
	private GameObject m_Lock;
	#endregion

	#region Public Methods
	/// <summary>
	/// Takes the appliance of the button on the same object, and shows the lock while the appliance is not unlocked.
	/// </summary>
	public void UpdateApplianceInformation()
	{
		ApplianceButton button = GetComponent<ApplianceButton>();
		if (button != null)
		{
			m_ItemName = button.m_ApplianceName;
		}

		if (m_Lock != null)
		{
			m_Lock.SetActive(!IsPackUnlocked(PackDefinitionData.UnlockAllKitchenTools.ToString()));
		}
	}
	#endregion
}
