using UnityEngine;

/// <summary>
/// The lock of a recipe card in the cafeteria: shown while the recipe's pack is neither free nor bought.
/// </summary>
public class LockedMenuItems : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The recipe of the card.
	/// </summary>
	public string m_RecipeName = string.Empty;

	/// <summary>
	/// The lock shown on the card.
	/// </summary>
	public GameObject m_LockIcon;
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the lock while the recipe's pack is locked, hides it once the pack is free or bought.
	/// </summary>
	public void InitializeLock()
	{
		string productId = GenericFunctions.MapRecipeNameToProductId(m_RecipeName);
		m_LockIcon.SetActive(!GenericFunctions.IsPackFree(productId) && !NorleRiaLockableItem.IsPackUnlocked(productId));
	}
	#endregion
}
