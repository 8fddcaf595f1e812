// Stand-in for the ad plug-in's view of the store: a paid user is one who has bought a product.

/// <summary>
/// What the ad plug-in knows of the player's purchases.
/// </summary>
public static class AdStoreInfo
{
	/// <summary>
	/// Whether any of the game's products has been bought.
	/// </summary>
	public static bool IsPaidUser()
	{
		return InAppStoreController.Instance.HasUserPurchasedProducts();
	}
}
