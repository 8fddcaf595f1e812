// Stand-in for the ad plug-in's view of the store: a paid user is one who has bought a product.
using System;

/// <summary>
/// What the ad plug-in knows of the player's purchases.
/// </summary>
public static class AdStoreInfo
{
	/// <summary>
	/// Whether any product on sale has been bought.
	/// </summary>
	public static bool IsPaidUser()
	{
		foreach (PackDefinitionData product in Enum.GetValues(typeof(PackDefinitionData)))
		{
			if (InAppStore.Instance.IsProductUnlocked(product.ToString()))
			{
				return true;
			}
		}
		return false;
	}
}
