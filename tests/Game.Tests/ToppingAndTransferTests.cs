using System.Collections.Generic;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The steps that top a dessert or move a bowl's content, with their scenes built as the editor saved them and the
/// recipe's items stood in as their prefabs: dipping the kebab into the fruit bowl.
/// </summary>
public class ToppingAndTransferTests
{
	private static readonly Vector3 KEBAB_POSITION = new Vector3(-300, -100, 0);
	private static readonly Vector3 FRUIT_BOWL_POSITION = new Vector3(200, -100, 0);

	public ToppingAndTransferTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
	}

	#region Scenes and prefabs
	/// <summary>
	/// The view's object, inactive, with its scene setup of the type.
	/// </summary>
	private static T StepScene<T>(string name, out GameObject root) where T : SceneSetup
	{
		root = new GameObject(name);
		root.SetActive(false);
		return RecipeStepTests.Anchor("SceneSetup", Vector3.zero, root.transform).gameObject.AddComponent<T>();
	}

	private static void BuildDippingStepScene()
	{
		DippingSceneSetup setup = StepScene<DippingSceneSetup>("DippingStepView", out GameObject root);
		setup.m_DessertAnchor = RecipeStepTests.Anchor("DessertAnchor", KEBAB_POSITION, setup.transform);
		setup.m_BowlAnchor = RecipeStepTests.Anchor("BowlAnchor", FRUIT_BOWL_POSITION, setup.transform);
		root.AddComponent<DippingStepView>().m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}

	/// <summary>
	/// A bowl whose content lies 30 below it, dipped into over a dragging zone 300 wide, 50 above it.
	/// </summary>
	private static GameObject BowlPrefab(string name)
	{
		GameObject bowlObject = new GameObject(name);
		bowlObject.SetActive(false);
		Bowl bowl = bowlObject.AddComponent<Bowl>();
		bowl.m_AddIngredientAnchor = RecipeStepTests.Anchor("AddAnchor", new Vector3(0, 100, 0), bowlObject.transform);
		GameObject zone = TestGame.Box("DraggingZone", new Vector3(0, 50, 0), new Vector3(300, 300, 1), bowlObject.transform);
		zone.SetActive(true);
		bowl.m_DraggingZone = zone.GetComponent<BoxCollider>();
		BowlContentController contentController = RecipeStepTests.Anchor("Content", Vector3.zero, bowlObject.transform).gameObject.AddComponent<BowlContentController>();
		BowlContent content = RecipeStepTests.Anchor("Volume", new Vector3(0, -30, 0), contentController.transform).gameObject.AddComponent<BowlContent>();
		TestGame.Set(contentController, "m_BowlContents", new List<BowlContent> { content });
		return bowlObject;
	}

	/// <summary>
	/// A kebab that is dragged by itself to be dipped, with its coat.
	/// </summary>
	private static GameObject KebabPrefab()
	{
		GameObject kebab = TestGame.Box("Kebab", Vector3.zero, new Vector3(60, 200, 1));
		kebab.AddComponent<BakingTouchableObject>();
		Dessert dessert = kebab.AddComponent<Dessert>();
		dessert.m_Coating = RecipeStepTests.Anchor("Coating", Vector3.zero, kebab.transform).gameObject.AddComponent<MeshRenderer>();
		dessert.m_Coating.enabled = false;
		kebab.AddComponent<DippingController>();
		return kebab;
	}
	#endregion

	#region Helpers
	private static Vector2 Screen(Vector3 world)
	{
		return CameraManager.Instance.MainCamera.WorldToScreenPoint(world);
	}

	private static void Drag(Vector3 from, Vector3 to)
	{
		Vector2 start = Screen(from);
		Vector2 end = Screen(to);
		TestGame.Touch(start.x, start.y, TouchPhase.Began);
		TestGame.Touch(end.x, end.y, TouchPhase.Moved);
		TestGame.Touch(end.x, end.y, TouchPhase.Ended);
	}

	private static string CurrentView
	{
		get { return FlowManager.Instance.CurrentViewNode.Key; }
	}

	/// <summary>
	/// Starts the recipe and goes on from its first step to the step of the view.
	/// </summary>
	private static void OpenStep(string recipe, int steps, string view)
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe(recipe);
		TestGame.RunFrames(2);
		for (int i = 0; i < steps; i++)
		{
			RecipeManager.Instance.GoToNextStep();
			TestGame.RunFrames(2);
		}
		TestGame.RunFrames(60);
		Assert.Equal(view, CurrentView);
	}
	#endregion

	[Fact]
	public void TheKebabDippedIntoTheBowlIsCoatedAndEndsTheStepButLiftedOutBeforeItGoesBackUndipped()
	{
		TestGame.BuildViewScene("DippingStep", BuildDippingStepScene);
		Resources.AddPrefab("Bowl/FruitBowl", BowlPrefab("FruitBowl"));
		Resources.AddPrefab("Dessert/Kebab", KebabPrefab());
		OpenStep("Kebabs", 1, "DIPPING_STEP");
		Bowl bowl = (Bowl)RecipeManager.Instance.BowlsInRecipe["FruitBowl"];
		bowl.AddIngredient("Yogurt", 1);
		Dessert kebab = (Dessert)RecipeManager.Instance.DessertsInRecipe["Kebab"];
		DippingController dipping = kebab.GetComponent<DippingController>();
		Assert.Equal(KEBAB_POSITION, kebab.transform.position);

		Drag(KEBAB_POSITION, new Vector3(-100, 100, 0));
		TestGame.RunFrames(60);
		Assert.False(kebab.IsDipped());
		Assert.False(kebab.m_Coating.enabled);
		Assert.Equal(KEBAB_POSITION, kebab.transform.position);
		Assert.Equal(DippingController.eDippingState.IDLE, dipping.CurrentState);
		Assert.Equal("DIPPING_STEP", CurrentView);

		Drag(KEBAB_POSITION, FRUIT_BOWL_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.True(kebab.IsDipped());
		Assert.True(kebab.m_Coating.enabled);
		Assert.Equal(bowl.GetContentTint(), kebab.m_Coating.material.color);
		Assert.NotEqual(Color.white, kebab.m_Coating.material.color);
		TestGame.RunFrames(60);
		Assert.NotEqual("DIPPING_STEP", CurrentView);
	}
}
