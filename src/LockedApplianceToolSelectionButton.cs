using UnityEngine;

/// <summary>
/// The button that swaps the step's appliance for the next one, showing its lock while that appliance is locked.
/// </summary>
public class LockedApplianceToolSelectionButton : ApplianceToolSelectionButton
{
	#region Fields
	[SerializeField]
	protected GameObject m_Lock;
	#endregion

	#region Public Methods
	public override void SetVisual(string gameObjectName)
	{
		base.SetVisual(gameObjectName);
		if (m_Lock != null)
		{
			m_Lock.SetActive(!LockableItem.IsItemUnlocked(gameObjectName));
		}
	}
	#endregion
}
