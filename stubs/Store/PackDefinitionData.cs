// Part of the billing stand-in: the store's product identifiers.

/// <summary>
/// The products on sale; the name is the product identifier.
/// </summary>
public enum PackDefinitionData
{
	HelloKittyClubSandwich,
	HelloKittyCupcakes,
	ScrumptiousSoup,
	YogurtFruitKebabs,
	UnlockAllKitchenTools
}
