using System.Collections.Generic;
using System.Reflection;
using TelraTia.AdvertisementHelperModule;
using UnityEngine;
using Xunit;

public class StoreTests
{
	public StoreTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void WithTheUnpaidStoreALockedProductStaysLockedAndTheRemoveAdsBannerShowsUntilAPurchase()
	{
		PackDefinition.Instance.Initialize();
		GameObject banner = new GameObject("RemoveAdsBanner");
		banner.AddComponent<AdRemoval>();
		TestGame.RunFrames(2);

		Assert.False(LockableItem.IsItemUnlocked("Strawberry"));
		Assert.False(AdStoreInfo.IsPaidUser());
		Assert.True(banner.activeSelf);

		HashSet<string> purchased = (HashSet<string>)typeof(InAppStore).GetField("m_PurchasedProducts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InAppStore.Instance);
		purchased.Add(PackDefinitionData.YogurtFruitKebabs.ToString());
		TestGame.RunFrames(1);

		Assert.True(LockableItem.IsItemUnlocked("Strawberry"));
		Assert.False(banner.activeSelf);
	}
}
