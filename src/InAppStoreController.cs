/// <summary>
/// The game's view of the store: what the player has bought.
/// </summary>
public class InAppStoreController
{
	#region Fields
	private static InAppStoreController m_Instance;
	#endregion

	#region Properties
	public static InAppStoreController Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new InAppStoreController();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Whether any of the game's products (a recipe pack, all kitchen tools, or everything) is bought.
	/// </summary>
	public bool HasUserPurchasedProducts()
	{
		if (InAppStore.Instance.IsProductUnlocked(GameConstants.UNLOCK_ALL) || InAppStore.Instance.IsProductUnlocked(GameConstants.ALL_KITCHEN_TOOLS))
		{
			return true;
		}

		foreach (PackDefinitionData pack in GameConstants.RECIPE_PACKS)
		{
			if (InAppStore.Instance.IsProductUnlocked(pack.ToString()))
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
