/*
 * Tests of DynamicOrderManager, which builds one special order per recipe from that recipe's
 * current challenge. The order's first request is of type "Recipe". Any further request asks for
 * an item that one of the recipe's food steps offers on its tray. Completing an order replaces it
 * with the recipe's next challenge. A separate test checks that an item category hands out each of
 * its items once before repeating.
 */
using System.Collections.Generic;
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
	public void EachRecipeGetsAnOrderBuiltFromItsFirstChallengeAskingForWhatItsFoodStepsGive()
	{
		// Initialize builds the orders and places them in SpecialOrderManager.
		DynamicOrderManager.Instance.Initialize();

		// The sandwich's order asks for one bread, filling or cocktail pick of its trays.
		SpecialOrder sandwich = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");
		Assert.Equal("Recipe", sandwich.Requests[0].RequestType);
		SpecialOrderRequest request = sandwich.Requests.Single(held => held.RequestType != "Recipe");
		Recipe recipe = new Recipe("Sandwich", "XML/Recipes/Sandwich");
		// This finds the single step whose SpecialOrderType matches the request's type. That
		// step's single scroll must offer the requested item, and the step must come before
		// RevealPayoff.
		RecipeStep step = Enumerable.Range(0, recipe.NbRecipeSteps).Select(recipe.GetRecipeStep).Single(held => held.SpecialOrderType == request.RequestType);
		Assert.Contains(step.BakingTrayData.ScrollDatas.Values.Single().ScrollItems, item => item.m_ItemId == request.RequestValue);
		Assert.True(step.StepIndex < recipe.GetRecipeStep("RevealPayoff").StepIndex);

		SpecialOrder soup = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Soup");
		Assert.Equal("Reward1", soup.RewardName);
		// The soup's order asks for the recipe and a thermos item. The kebabs' order asks only for
		// the recipe.
		Assert.Equal(new[] { "Recipe", "Thermos" }, soup.Requests.Select(held => held.RequestType));
		Assert.Equal(new[] { "Recipe" }, SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Kebabs").Requests.Select(held => held.RequestType));
	}

	[Fact]
	public void CompletingAnOrderMovesTheRecipeToItsNextChallenge()
	{
		DynamicOrderManager.Instance.Initialize();
		SpecialOrder first = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");

		// After completion, the sandwich's order is the next challenge: it has no reward name and
		// three requests.
		DynamicOrderManager.Instance.CompleteOrder(first);

		SpecialOrder next = SpecialOrderManager.Instance.SpecialOrders.Single(order => order.Recipe == "Sandwich");
		Assert.Equal(string.Empty, next.RewardName);
		Assert.Equal(3, next.Requests.Count);
	}

	[Fact]
	public void ACategoryGivesEachOfItsItemsOnceBeforeGivingAnyAgain()
	{
		// Picks are random, so the test is repeated ten times. Each time, three picks from a new
		// category give Cheese, Ham and Lettuce once each; sorting makes their order irrelevant.
		for (int i = 0; i < 10; i++)
		{
			DynamicOrderItemCategory fillings = new DynamicOrderItemCategory("Fillings", "Filling", false, "Filling", new List<string>());
			Assert.Equal(new[] { "Cheese", "Ham", "Lettuce" }, Enumerable.Range(0, 3).Select(pick => fillings.GetRandomItem(false).ItemName).OrderBy(name => name));
		}
	}
}
