using System.Linq;
using Xunit;

public class DynamicOrderTests
{
	public DynamicOrderTests()
	{
		TestGame.Reset();
		PackDefinition.Instance.Initialize();
	}

	[Fact]
	public void EachRecipeGetsAnOrderBuiltFromItsFirstChallenge()
	{
		DynamicOrderManager.Instance.Initialize();

		SpecialOrder sandwich = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");
		Assert.Equal(new[] { "Recipe", "Lunchbox" }, sandwich.Requests.Select(request => request.RequestType));
		Assert.Contains(sandwich.Requests[1].RequestValue, new[] { "Lunchbox1", "Lunchbox3", "Lunchbox4", "Lunchbox5" });

		SpecialOrder soup = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Soup");
		Assert.Equal("Reward1", soup.RewardName);
		Assert.All(soup.Requests.Skip(1), request => Assert.Contains(request.RequestValue, new[] { "StickerStar", "StickerFlower" }));
	}

	[Fact]
	public void CompletingAnOrderMovesTheRecipeToItsNextChallengeWithALockedItem()
	{
		DynamicOrderManager.Instance.Initialize();
		SpecialOrder first = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");

		DynamicOrderManager.Instance.CompleteOrder(first);

		SpecialOrder next = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");
		Assert.Equal("Reward2", next.RewardName);
		Assert.Equal(3, next.Requests.Count);
		Assert.Single(next.Requests, request => request.RequestValue == "Lunchbox6");
	}
}
