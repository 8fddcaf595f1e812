/*
 * Checks that RecipeManager loads the Soup recipe, hands its steps to FlowManager and ends it in
 * the main menu. It also checks that a recreated manager reloads ingredient data and that
 * LunchboxPausePanel follows HideChallenge. Each test resets the game, initializes the camera and
 * configuration, and builds only the view scenes it needs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Recipes: a recipe button loads its recipe through the recipe manager, and the pause panel of the lunch box
/// follows the manager's hidden challenge.
/// </summary>
public class RecipeTests
{
	/// <summary>
	/// Exposes the view's protected m_Parameters so a test can read what the flow passed to the
	/// step's view.
	/// </summary>
	private class StepView : View
	{
		public Dictionary<string, object> Parameters
		{
			get { return m_Parameters; }
		}
	}

	public RecipeTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
	}

	[Fact]
	public void ARecipeButtonTapLoadsItsRecipeAndOpensItsFirstStepWithTheStep()
	{
		TestGame.BuildViewScene("Splash", () => new GameObject("SplashView").AddComponent<StepView>());
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(2);
		StepView stepView = null;
		// The EmptyStep scene is registered after the flow has launched; stepView is assigned when
		// that scene's builder runs.
		TestGame.BuildViewScene("EmptyStep", () => stepView = new GameObject("StepView").AddComponent<StepView>());
		GameObject box = TestGame.Box("SoupButton", Vector3.zero, new Vector3(100, 100, 1));
		box.AddComponent<RecipeUIButtonActivation>().m_ActionKey = "Soup";
		box.SetActive(true);

		// The tap at the screen centre hits the 100 by 100 button at the origin, whose action key
		// "Soup" names the recipe to load.
		TestGame.Tap(512, 384);
		TestGame.RunFrames(3);

		EmptyRecipeStep step = Assert.IsType<EmptyRecipeStep>(RecipeManager.Instance.GetCurrentRecipeStep());
		Assert.Equal("Soup", RecipeManager.Instance.Recipe.RecipeName);
		Assert.Equal("EMPTY_STEP", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Same(step, stepView.Parameters["STEP"]);
		Assert.Equal("NEXT_STEP", stepView.Parameters["STEP_NAVIGATION_KEY"]);
		// Assert.Equal compares sequences item by item, so the ingredient keys must come out in
		// exactly this order.
		Assert.Equal(new[] { "Tomato", "Water", "Crouton", "Cheese" }, RecipeManager.Instance.CurrentRecipeIngredients.Keys);
		Assert.IsType<AddIngredientsRecipeStep>(RecipeManager.Instance.GetNextRecipeStep());
	}

	[Fact]
	public void GoingPastTheLastStepEndsTheRecipeInTheMainMenuAndItIsNoLongerAFirstTime()
	{
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(3);
		// A first load of Soup counts as a first-time experience; the fresh Recipe read at the end
		// checks that finishing it clears the flag.
		Assert.True(RecipeManager.Instance.Recipe.IsFirstTimeUserExperience);

		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(3);
		Assert.Equal("ADD_INGREDIENTS_STEP", FlowManager.Instance.CurrentViewNode.Key);
		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(3);
		Assert.Equal("BOILING_STEP", FlowManager.Instance.CurrentViewNode.Key);
		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(3);
		Assert.Equal("BLEND_STEP", FlowManager.Instance.CurrentViewNode.Key);
		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(3);
		Assert.Equal("ADD_INGREDIENTS_STEP", FlowManager.Instance.CurrentViewNode.Key);
		// The lunch box's steps follow, to the last.
		while (RecipeManager.Instance.GetNextRecipeStep() != null)
		{
			RecipeManager.Instance.GoToNextStep();
			TestGame.RunFrames(3);
		}
		// Once GetNextRecipeStep returns null, this extra GoToNextStep ends the recipe and returns
		// to the main menu.
		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(3);

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		// A new Recipe reads the flag anew from "XML/Recipes/Soup", so ending the recipe must have
		// stored the change.
		Assert.False(new Recipe("Soup", "XML/Recipes/Soup").IsFirstTimeUserExperience);
	}

	[Fact]
	public void ARecipeManagerMadeAgainAfterTheFirstIsDestroyedReloadsTheIngredients()
	{
		// Object.Destroy takes effect at the end of the frame, so one frame runs before Instance
		// is read again and yields a new manager.
		Object.Destroy(RecipeManager.Instance.gameObject);
		TestGame.RunFrames(1);

		// The new manager must have loaded the ingredient table again, with water at 250.
		Assert.Equal(250f, RecipeManager.Instance.GetIngredientUnitToMillimeter("Water"));
	}

	[Fact]
	public void TheLunchBoxPausePanelShowsItsSpecialOrdersUnlessTheRecipeHidesTheChallenge()
	{
		LunchboxPausePanel panel = new GameObject("PausePanel").AddComponent<LunchboxPausePanel>();
		panel.m_SpecialOrderParent = new GameObject("SpecialOrders").transform;
		panel.m_SpecialOrderParent.SetParent(panel.transform);

		RecipeManager.Instance.HideChallenge = true;
		panel.Open();
		TestGame.RunFrames(30);
		Assert.False(panel.m_SpecialOrderParent.gameObject.activeSelf);

		// The panel is closed and given 30 frames before HideChallenge changes, so the second Open
		// starts from a closed panel.
		panel.Close();
		TestGame.RunFrames(30);
		RecipeManager.Instance.HideChallenge = false;
		panel.Open();
		TestGame.RunFrames(30);
		Assert.True(panel.m_SpecialOrderParent.gameObject.activeSelf);
	}
}
