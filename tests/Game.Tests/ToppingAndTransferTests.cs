using System.Collections.Generic;
using System.Linq;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The steps that top a dessert or move a bowl's content, with their scenes built as the editor saved them and the
/// recipe's items stood in as their prefabs: dipping the kebab into the fruit bowl, sprinkles on the cupcake, greasing
/// the muffin plate, pouring the soup into its bowl, choosing the soup's thermos, copying the soup into the lunch box's
/// thermos, revealing it on the counter for the order's payoff, and pouring the slush into its cup.
/// </summary>
public class ToppingAndTransferTests
{
	private static readonly Vector3 KEBAB_POSITION = new Vector3(-300, -100, 0);
	private static readonly Vector3 BOWL_FROM_POSITION = new Vector3(-250, -100, 0);
	private static readonly Vector3 BOWL_TO_POSITION = new Vector3(200, -100, 0);

	public ToppingAndTransferTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
	}

	#region Scenes and prefabs
	private static Transform Anchor(string name, Vector3 position, Transform parent)
	{
		return RecipeStepTests.Anchor(name, position, parent);
	}

	private static T SceneSetup<T>(Component view) where T : SceneSetup
	{
		T setup = Anchor("SceneSetup", Vector3.zero, view.transform).gameObject.AddComponent<T>();
		TestGame.Set(view, "m_SceneSetups", new SceneSetup[] { setup });
		return setup;
	}

	internal static void BuildDippingStepScene()
	{
		DippingStepView view = AssemblingTests.StepView<DippingStepView>("DippingStepView");
		DippingSceneSetup setup = SceneSetup<DippingSceneSetup>(view);
		setup.m_DessertAnchor = Anchor("DessertAnchor", KEBAB_POSITION, setup.transform);
		setup.m_BowlAnchor = Anchor("BowlAnchor", BOWL_TO_POSITION, setup.transform);
		view.gameObject.SetActive(true);
	}

	private static void BuildSprinklesStepScene()
	{
		SprinklesStepView view = AssemblingTests.StepView<SprinklesStepView>("SprinklesStepView");
		SceneSetup<SprinklesSceneSetup>(view).m_DessertAnchor = Anchor("DessertAnchor", Vector3.zero, view.transform);
		view.gameObject.SetActive(true);
	}

	private static void BuildGreaseStepScene()
	{
		GreaseStepView view = AssemblingTests.StepView<GreaseStepView>("GreaseStepView");
		GreaseSceneSetup setup = SceneSetup<GreaseSceneSetup>(view);
		setup.m_ItemAnchor = Anchor("PanAnchor", Vector3.zero, setup.transform);
		setup.m_ToolAnchor = Anchor("ToolAnchor", new Vector3(300, 0, 0), setup.transform);
		view.gameObject.SetActive(true);
	}

	/// <summary>
	/// A bowl transfer view: the source bowl on the left, the destination on the right.
	/// </summary>
	internal static void BuildBowlTransferStepScene<T>() where T : Component
	{
		T view = AssemblingTests.StepView<T>(typeof(T).Name);
		TestGame.Set(view, "m_BowlFromAnchor", Anchor("BowlFromAnchor", BOWL_FROM_POSITION, view.transform));
		TestGame.Set(view, "m_BowlToAnchor", Anchor("BowlToAnchor", BOWL_TO_POSITION, view.transform));
		view.gameObject.SetActive(true);
	}

	private static void BuildSlushPouringStepScene()
	{
		SlushPouringStepView view = AssemblingTests.StepView<SlushPouringStepView>("SlushPouringStepView");
		SceneSetup<SlushPouringSceneSetup>(view).m_GlassAnchor = Anchor("GlassAnchor", BOWL_TO_POSITION, view.transform);
		view.gameObject.SetActive(true);
	}

	/// <summary>
	/// The reveal payoff: the dish on the counter at its anchor, and the payoff of the order.
	/// </summary>
	private static void BuildRevealPayoffStepScene()
	{
		RevealPayoffStepView view = AssemblingTests.StepView<RevealPayoffStepView>("RevealPayoffStepView");
		TestGame.Set(view, "m_Anchor", Anchor("CounterAnchor", new Vector3(0, -200, 0), view.transform).gameObject);
		TestGame.Set(view, "m_Context", SchoolYardTests.BuildPayoff());
		view.gameObject.SetActive(true);
	}

	/// <summary>
	/// A bowl whose content lies 30 below it, with the anchor 150 above it where another bowl pours into it.
	/// </summary>
	internal static GameObject BowlPrefab(string name)
	{
		GameObject bowlObject = RecipeStepTests.BowlPrefab();
		bowlObject.name = name;
		BowlContentController contentController = Anchor("Content", Vector3.zero, bowlObject.transform).gameObject.AddComponent<BowlContentController>();
		BowlContent content = Anchor("Volume", new Vector3(0, -30, 0), contentController.transform).gameObject.AddComponent<BowlContent>();
		TestGame.Set(contentController, "m_BowlContents", new List<BowlContent> { content });
		TestGame.Set(bowlObject.GetComponent<Bowl>(), "m_TransferAnchor", Anchor("TransferAnchor", new Vector3(0, 150, 0), bowlObject.transform));
		return bowlObject;
	}

	/// <summary>
	/// The blender jug, dragged by its body (200 wide) to pour into another bowl, with the particles of its pour.
	/// </summary>
	internal static GameObject PouringJugPrefab()
	{
		GameObject jug = MixtureTests.BlenderJugPrefab();
		jug.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		BowlTransferController transfer = jug.AddComponent<BowlTransferController>();
		transfer.m_TouchableObject = jug.AddComponent<BakingTouchableObject>();
		jug.GetComponentInChildren<DynamicMixture>(true).m_TransferParticleSystem = Anchor("Pour", Vector3.zero, jug.transform).gameObject.AddComponent<ParticleSystem>();
		return jug;
	}

	/// <summary>
	/// A kebab that is dragged by itself to be dipped, with its coat.
	/// </summary>
	internal static GameObject KebabPrefab()
	{
		GameObject kebab = TestGame.Box("Kebab", Vector3.zero, new Vector3(60, 200, 1));
		kebab.AddComponent<BakingTouchableObject>();
		Dessert dessert = kebab.AddComponent<Dessert>();
		dessert.m_Coating = Anchor("Coating", Vector3.zero, kebab.transform).gameObject.AddComponent<MeshRenderer>();
		dessert.m_Coating.enabled = false;
		kebab.AddComponent<DippingController>();
		return kebab;
	}

	/// <summary>
	/// A canvas of 100 x 100 pixels on a quad 100 wide, at the parent's centre.
	/// </summary>
	private static T Canvas<T>(Transform parent) where T : TouchableCanvas
	{
		GameObject quad = TestGame.Box("Canvas", Vector3.zero, Vector3.one, parent);
		quad.transform.localScale = new Vector3(100, 100, 1);
		quad.SetActive(true);
		T canvas = quad.AddComponent<T>();
		canvas.m_Renderer = quad.AddComponent<MeshRenderer>();
		canvas.m_CanvasSize = 100;
		return canvas;
	}

	/// <summary>
	/// A cupcake whose top, 100 wide, is its sprinkles canvas, with the sprinkles' hint over it, under its icing; its
	/// cups, front and back.
	/// </summary>
	private static GameObject CupcakePrefab()
	{
		GameObject cupcake = new GameObject("Cupcake");
		cupcake.SetActive(false);
		Cupcake dessert = cupcake.AddComponent<Cupcake>();
		SprinklesCanvas sprinkles = Canvas<SprinklesCanvas>(Anchor("Top", Vector3.zero, cupcake.transform));
		IcingCanvas icing = Anchor("Icing", Vector3.zero, cupcake.transform).gameObject.AddComponent<IcingCanvas>();
		icing.m_Renderer = icing.gameObject.AddComponent<MeshRenderer>();
		TestGame.Set(dessert, "m_Sprinkles", sprinkles);
		TestGame.Set(dessert, "m_Icing", icing);
		TestGame.Set(dessert, "m_CupcakeSprites", Anchor("Sprites", Vector3.zero, cupcake.transform).gameObject);
		TestGame.Set(dessert, "m_CupsFront", MeshSprite("CupsFront", cupcake.transform));
		TestGame.Set(dessert, "m_CupsBack", MeshSprite("CupsBack", cupcake.transform));
		GameObject hint = Anchor("Hint", Vector3.zero, sprinkles.transform).gameObject;
		hint.AddComponent<MeshRenderer>();
		hint.AddComponent<SprinklesHint>();
		GameObject particles = new GameObject("SprinklesHint");
		particles.SetActive(false);
		particles.AddComponent<ParticleSystem>();
		Resources.AddPrefab(SprinklesHint.PARTICLES_HINT_PREFAB, particles);
		return cupcake;
	}

	/// <summary>
	/// The cupcake pan, greased on its canvas, and the grease tool, whose brush is 50 pixels wide.
	/// </summary>
	private static void AddGreasePrefabs()
	{
		GameObject pan = BowlPrefab("MuffinPlate");
		Canvas<GreaseCanvas>(pan.transform);
		Resources.AddPrefab("Bowl/MuffinPlate", pan);
		GameObject tool = new GameObject("GreaseTool");
		tool.SetActive(false);
		GreaseTool grease = tool.AddComponent<GreaseTool>();
		TestGame.Set(grease, "m_BrushTexture", Texture2D.whiteTexture);
		TestGame.Set(grease, "m_BrushScale", 12.5f);
		Resources.AddPrefab("ApplianceTool/GreaseTool", tool);
	}

	/// <summary>
	/// The soup's cup, the thermos that the player chooses, whose sprites show it.
	/// </summary>
	private static GameObject ThermosCupPrefab()
	{
		GameObject cup = BowlPrefab("SideSoupCup");
		Object.DestroyImmediate(cup.GetComponent<Bowl>());
		ThermosBowl thermos = cup.AddComponent<ThermosBowl>();
		TestGame.Set(thermos, "m_TransferAnchor", cup.transform.Find("TransferAnchor"));
		thermos.m_DraggingZone = cup.transform.Find("DraggingZone").GetComponent<Collider>();
		TestGame.Set(thermos, "m_ThermosFrontSprite", MeshSprite("Front", cup.transform));
		TestGame.Set(thermos, "m_ThermosTopSprite", MeshSprite("Top", cup.transform));
		cup.AddComponent<BowlTransferController>();
		return cup;
	}

	private static LandanoSprite MeshSprite(string name, Transform parent)
	{
		LandanoSprite sprite = Anchor(name, Vector3.zero, parent).gameObject.AddComponent<LandanoSprite>();
		sprite.gameObject.AddComponent<MeshRenderer>().enabled = false;
		return sprite;
	}
	#endregion

	#region Helpers
	private static string CurrentView
	{
		get { return RecipeStepTests.CurrentView; }
	}

	private static Bowl RecipeBowl(string id)
	{
		return (Bowl)RecipeManager.Instance.GetRecipeItem(id);
	}

	private static void Touch(Vector3 world, TouchPhase phase)
	{
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Touch(screen.x, screen.y, phase);
	}

	/// <summary>
	/// Taps the tray's container of the item, where the tray has scrolled it.
	/// </summary>
	private static void TapTrayItem(string itemId)
	{
		foreach (GameObject container in Object.FindObjectOfType<BakingTrayController>().TrayDataController.m_ScrollItemController.ItemContainers)
		{
			if (container.GetComponent<ItemContainer>().m_ItemId == itemId)
			{
				Touch(container.transform.position, TouchPhase.Began);
				Touch(container.transform.position, TouchPhase.Ended);
			}
		}
	}

	/// <summary>
	/// Holds the jug's handle for the frames, the jug tilted as its pouring clip turns it (the stand-in plays no
	/// curves), then lets go.
	/// </summary>
	private static void TiltJug(Bowl jug, int frames)
	{
		DynamicMixture mixture = jug.GetComponentInChildren<DynamicMixture>();
		Vector3 handle = mixture.m_PouringTilt.transform.position;
		Touch(handle, TouchPhase.Began);
		mixture.m_RotationComponent.localEulerAngles = new Vector3(0, 0, 80);
		TestGame.RunFrames(frames);
		Touch(handle, TouchPhase.Ended);
		mixture.m_RotationComponent.localEulerAngles = Vector3.zero;
		TestGame.RunFrames(30);
	}

	/// <summary>
	/// Fills the bowl as an earlier step would have, once the bowl had been shown.
	/// </summary>
	private static Bowl Fill(string id, params (string Ingredient, float Quantity)[] ingredients)
	{
		Bowl bowl = RecipeBowl(id);
		bowl.gameObject.SetActive(true);
		TestGame.RunFrames(1);
		foreach ((string Ingredient, float Quantity) ingredient in ingredients)
		{
			bowl.AddIngredient(ingredient.Ingredient, ingredient.Quantity);
		}
		bowl.gameObject.SetActive(false);
		return bowl;
	}

	/// <summary>
	/// Starts the recipe from the main menu, lets the test fill its bowls, and goes on to its step of the scene.
	/// </summary>
	private static void StartRecipe(string recipe, string scene, System.Action fill = null)
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe(recipe);
		TestGame.RunFrames(2);
		if (fill != null)
		{
			fill();
		}
		GoOnTo(scene);
	}

	/// <summary>
	/// Goes on through the recipe's steps to the first one of the scene.
	/// </summary>
	private static void GoOnTo(string scene)
	{
		while (RecipeManager.Instance.GetCurrentRecipeStep().StepSceneName != scene)
		{
			TestGame.RunFrames(2);
			RecipeManager.Instance.GoToNextStep();
		}
	}

	private static void RunUntil(System.Func<bool> condition)
	{
		for (int i = 0; i < 900 && !condition(); i++)
		{
			TestGame.RunFrames(1);
		}
		Assert.True(condition());
	}

	/// <summary>
	/// Starts the recipe and goes on to its step of the scene, whose view opens.
	/// </summary>
	private static void OpenStep(string recipe, string scene, string view, System.Action fill = null)
	{
		StartRecipe(recipe, scene, fill);
		TestGame.RunFrames(60);
		Assert.Equal(view, CurrentView);
	}

	private static void AssertQuantities(Dictionary<string, float> expected, Dictionary<string, float> actual)
	{
		Assert.Equal(expected.Keys.OrderBy(key => key), actual.Keys.OrderBy(key => key));
		foreach (KeyValuePair<string, float> quantity in expected)
		{
			Assert.Equal(quantity.Value, actual[quantity.Key], 3);
		}
	}
	#endregion

	[Fact]
	public void TheKebabDippedIntoTheBowlIsCoatedAndEndsTheStepButLiftedOutBeforeItGoesBackUndipped()
	{
		TestGame.BuildViewScene("DippingStep", BuildDippingStepScene);
		Resources.AddPrefab("Bowl/FruitBowl", BowlPrefab("FruitBowl"));
		Resources.AddPrefab("Dessert/Kebab", KebabPrefab());
		OpenStep("Kebabs", "DippingStep", "DIPPING_STEP", () => RecipeBowl("FruitBowl").AddIngredient("Yogurt", 1));
		Dessert kebab = (Dessert)RecipeManager.Instance.DessertsInRecipe["Kebab"];
		DippingController dipping = kebab.GetComponent<DippingController>();
		Assert.Equal(KEBAB_POSITION, kebab.transform.position);

		RecipeStepTests.Drag(KEBAB_POSITION, new Vector3(-100, 100, 0));
		TestGame.RunFrames(60);
		Assert.False(kebab.IsDipped());
		Assert.False(kebab.m_Coating.enabled);
		Assert.Equal(KEBAB_POSITION, kebab.transform.position);
		Assert.Equal(DippingController.eDippingState.IDLE, dipping.CurrentState);
		Assert.Equal("DIPPING_STEP", CurrentView);

		RecipeStepTests.Drag(KEBAB_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.True(kebab.IsDipped());
		Assert.True(kebab.m_Coating.enabled);
		Assert.Equal(ColorExtensions.FromHex("F6F0E4"), kebab.m_Coating.material.color);
		TestGame.RunFrames(60);
		Assert.NotEqual("DIPPING_STEP", CurrentView);
	}

	[Fact]
	public void SprinklesPickedInTheTrayAreLaidOnTheCupcakeWhereTheFingerWentAndNowhereElse()
	{
		TestGame.BuildViewScene("SprinklesStep", BuildSprinklesStepScene);
		Resources.AddPrefab("Dessert/Cupcake", CupcakePrefab());
		Resources.AddPrefab("Tray/SprinklesTray", MixtureTests.ColorTrayPrefab());
		SprinklesDataItem sprinkles = new GameObject("Sprinkles").AddComponent<SprinklesDataItem>();
		sprinkles.gameObject.SetActive(false);
		sprinkles.m_BrushTexture = Texture2D.whiteTexture;
		sprinkles.m_BrushScale = 2.5f;
		Resources.AddPrefab("Tray/ScrollItem/Sprinkles", sprinkles.gameObject);
		OpenStep("Cupcake", "SprinklesStep", "SPRINKLES_STEP");
		SprinklesCanvas canvas = RecipeManager.Instance.DessertsInRecipe["Cupcake"].GetComponentInChildren<SprinklesCanvas>();
		SprinklesStepView view = Object.FindObjectOfType<SprinklesStepView>();

		RecipeStepTests.Drag(new Vector3(-30, 0, 0), new Vector3(30, 0, 0));
		Assert.All(canvas.CanvasTexture.GetPixels(), pixel => Assert.Equal(0f, pixel.a));
		Assert.False(view.m_NextButton.gameObject.activeSelf);

		TapTrayItem("ChocolateSprinkles");
		Assert.Equal(1f, RecipeManager.Instance.GetCurrentRecipeStep().AddedItems["ChocolateSprinkles"]);
		Assert.True(view.m_NextButton.gameObject.activeSelf);
		Assert.True(canvas.GetComponentInChildren<ParticleSystem>().isPlaying);

		RecipeStepTests.Drag(new Vector3(-30, 0, 0), new Vector3(30, 0, 0));
		RecipeStepTests.Drag(new Vector3(-30, 200, 0), new Vector3(30, 200, 0));
		// Stamps centred from pixel 20 to pixel 80 of row 50: columns 15 to 84, rows 45 to 54.
		Color[] pixels = canvas.CanvasTexture.GetPixels();
		int[] painted = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].a > 0).ToArray();
		Assert.Equal(70 * 10, painted.Length);
		Assert.All(painted, i => Assert.InRange(i % 100, 15, 84));
		Assert.All(painted, i => Assert.InRange(i / 100, 45, 54));
	}

	[Fact]
	public void TheCupsChosenForTheMuffinsAreTheCupcakesCupsInTheSprinklesStep()
	{
		TestGame.BuildViewScene("SprinklesStep", BuildSprinklesStepScene);
		Resources.AddPrefab("Dessert/Cupcake", CupcakePrefab());
		Resources.AddPrefab("Tray/SprinklesTray", MixtureTests.ColorTrayPrefab());
		Resources.AddPrefab("Bowl/MuffinPlate", ApplianceTests.MuffinPlatePrefab());
		GameObject blueCups = AssemblingTests.AtlasData("BlueFront", "BlueBack");
		Resources.AddPrefab("SpriteCollections/Dessert/Cupcake/MuffinCups/Blue/BlueData", blueCups);
		// The cups step put the blue cups on the muffin plate.
		OpenStep("Cupcake", "SprinklesStep", "SPRINKLES_STEP", () => ((MuffinPlate)RecipeBowl("MuffinPlate")).UpdateCups("Blue"));
		Transform cupcake = RecipeManager.Instance.DessertsInRecipe["Cupcake"].transform;

		foreach (string side in new[] { "Front", "Back" })
		{
			LandanoSprite cups = cupcake.Find("Cups" + side).GetComponent<LandanoSprite>();
			Assert.Equal("Blue" + side, cups.SpriteName);
			Assert.Same(blueCups.GetComponent<LandanoSpriteAtlasData>(), cups.AtlasData);
		}
	}

	[Fact]
	public void RubbingThePlateGreasesTheShareTheFingerCoveredAndPastTheThresholdGreasesItAllAndEndsTheStepWhichReopenedIsCleared()
	{
		TestGame.BuildViewScene("GreaseStep", BuildGreaseStepScene);
		AddGreasePrefabs();
		OpenStep("Cupcake", "GreaseStep", "GREASE_STEP");
		GreaseCanvas canvas = RecipeManager.Instance.BowlsInRecipe["MuffinPlate"].GetComponentInChildren<GreaseCanvas>();

		RecipeStepTests.Drag(new Vector3(-45, -25, 0), new Vector3(45, -25, 0));
		TestGame.RunFrames(2);
		Assert.Equal(0.5f, canvas.RevealedRatio, 3);
		Assert.Equal("Grease", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);

		RecipeStepTests.Drag(new Vector3(-45, 25, 0), new Vector3(45, 25, 0));
		TestGame.RunFrames(2);
		Assert.All(canvas.CanvasTexture.GetPixels(), pixel => Assert.Equal(Color.white, pixel));
		Assert.Equal("Cups", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);

		// The cups step, whose scene is not built, goes back through the recipe manager, as its view would.
		TestGame.RunFrames(60);
		RecipeManager.Instance.GoToPreviousStep();
		TestGame.RunFrames(60);
		Assert.Equal("GREASE_STEP", CurrentView);
		Assert.Equal(0f, canvas.RevealedRatio);
		Assert.True(canvas.IsEnabled);
		RecipeStepTests.Drag(new Vector3(-45, -25, 0), new Vector3(45, -25, 0));
		RecipeStepTests.Drag(new Vector3(-45, 25, 0), new Vector3(45, 25, 0));
		TestGame.RunFrames(2);
		Assert.Equal("Cups", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void TheSoupDraggedOverTheBowlPoursIntoItWithItsColourAsLongAsItIsTiltedAndTheStepEndsOnceItIsAllIn()
	{
		TestGame.BuildViewScene("BowlTransferStep", BuildBowlTransferStepScene<CustomBowlTransferStepView>);
		Resources.AddPrefab("Bowl/Blender", PouringJugPrefab());
		Resources.AddPrefab("Bowl/SoupBowl", BowlPrefab("SoupBowl"));
		OpenStep("Soup", "BowlTransferStep", "BOWL_TRANSFER_STEP", () => Fill("Blender", ("Tomato", 3), ("Water", 2)));
		Bowl blender = RecipeBowl("Blender");
		Bowl soupBowl = RecipeBowl("SoupBowl");
		Color tint = blender.GetContentTint();

		RecipeStepTests.Drag(BOWL_FROM_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(30);
		Assert.Equal(soupBowl.TransferAnchor.position, blender.transform.position);
		Assert.Empty(soupBowl.CurrentIngredientsInBowl);

		TiltJug(blender, 15);
		float water = soupBowl.CurrentIngredientsInBowl["Water"];
		Assert.InRange(water, 0.1f, 1.9f);
		Assert.Equal(2f, water + blender.CurrentIngredientsInBowl["Water"], 3);
		Assert.Equal(1.5f * water, soupBowl.CurrentIngredientsInBowl["Tomato"], 3);
		Assert.Equal("Pour", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);

		TiltJug(blender, 60);
		AssertQuantities(new Dictionary<string, float> { { "Tomato", 3 }, { "Water", 2 } }, soupBowl.CurrentIngredientsInBowl);
		Assert.Equal(tint, soupBowl.GetContentTint());
		Assert.DoesNotContain(blender.CurrentIngredientsInBowl, ingredient => ingredient.Value > 0.001f);
		Assert.Equal("Thermos", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void BackFromTheThermosTheSoupPouredIsInTheJugAgainAndPoursIntoTheBowlAgain()
	{
		TestGame.BuildViewScene("BowlTransferStep", BuildBowlTransferStepScene<CustomBowlTransferStepView>);
		TestGame.BuildViewScene("ThermosSelectionBowlTransferStep", BuildBowlTransferStepScene<ThermosSelectionBowlTransferStepView>);
		Resources.AddPrefab("Bowl/Blender", PouringJugPrefab());
		GameObject soupBowlPrefab = BowlPrefab("SoupBowl");
		soupBowlPrefab.AddComponent<BowlTransferController>();
		Resources.AddPrefab("Bowl/SoupBowl", soupBowlPrefab);
		Resources.AddPrefab("Bowl/SideSoupCup", ThermosCupPrefab());
		Resources.AddPrefab("Tray/ThermosTray", MixtureTests.ColorTrayPrefab());
		OpenStep("Soup", "BowlTransferStep", "BOWL_TRANSFER_STEP", () => { Fill("Blender", ("Tomato", 3), ("Water", 2)); Fill("SoupBowl", ("Crouton", 2)); });
		Bowl blender = RecipeBowl("Blender");
		Bowl soupBowl = RecipeBowl("SoupBowl");
		for (int visit = 0; visit < 2; visit++)
		{
			RecipeStepTests.Drag(BOWL_FROM_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
			TestGame.RunFrames(30);
			TiltJug(blender, 60);
			RunUntil(() => CurrentView == "THERMOS_SELECTION_BOWL_TRANSFER_STEP");
			AssertQuantities(new Dictionary<string, float> { { "Crouton", 2 }, { "Tomato", 3 }, { "Water", 2 } }, soupBowl.CurrentIngredientsInBowl);
			RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
			Assert.Equal("BOWL_TRANSFER_STEP", CurrentView);
			AssertQuantities(new Dictionary<string, float> { { "Crouton", 2 } }, soupBowl.CurrentIngredientsInBowl);
			AssertQuantities(new Dictionary<string, float> { { "Tomato", 3 }, { "Water", 2 } }, blender.CurrentIngredientsInBowl);
		}
	}

	[Fact]
	public void TheSoupPoursIntoTheThermosOnlyOnceOneIsChosenAndTheChosenThermosIsKept()
	{
		TestGame.BuildViewScene("ThermosSelectionBowlTransferStep", BuildBowlTransferStepScene<ThermosSelectionBowlTransferStepView>);
		Resources.AddPrefab("Bowl/SoupBowl", PouringJugPrefab());
		Resources.AddPrefab("Bowl/SideSoupCup", ThermosCupPrefab());
		Resources.AddPrefab("Tray/ThermosTray", MixtureTests.ColorTrayPrefab());
		OpenStep("Soup", "ThermosSelectionBowlTransferStep", "THERMOS_SELECTION_BOWL_TRANSFER_STEP", () => Fill("SoupBowl", ("Water", 2)));
		Bowl soupBowl = RecipeBowl("SoupBowl");
		ThermosBowl thermos = (ThermosBowl)RecipeBowl("SideSoupCup");

		RecipeStepTests.Drag(BOWL_FROM_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(30);
		Assert.Equal(BOWL_FROM_POSITION, soupBowl.transform.position);

		TapTrayItem("Thermos2");
		Assert.Equal("Thermos2", thermos.ThermosID);
		Assert.Equal("ThermosFront2", thermos.GetComponentsInChildren<LandanoSprite>()[0].SpriteName);
		Assert.Equal(new Dictionary<string, float> { { "Thermos2", 1f } }, RecipeManager.Instance.GetCurrentRecipeStep().AddedItems);
		Assert.Equal("Thermos2", SaveManager.Instance.Load(GameConstants.SOUP_SAVED_THERMOS_KEY, string.Empty));

		RecipeStepTests.Drag(BOWL_FROM_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(30);
		Assert.Equal(thermos.TransferAnchor.position, soupBowl.transform.position);
		Assert.Equal(BakingTrayController.eState.CLOSED, Object.FindObjectOfType<BakingTrayController>().TrayState);
		TiltJug(soupBowl, 60);
		Assert.Equal(2f, thermos.CurrentIngredientsInBowl["Water"], 3);
	}

	[Fact]
	public void TheSoupInTheThermosCupIsCopiedIntoTheLunchBoxThermosAndTheCupIsGone()
	{
		TestGame.BuildViewScene("BowlCopyStep", () => AssemblingTests.StepView<BowlCopyStepView>("BowlCopyStepView").gameObject.SetActive(true));
		Resources.AddPrefab("Bowl/SideSoupCup", ThermosCupPrefab());
		Resources.AddPrefab("Bowl/SoupThermos", BowlPrefab("SoupThermos"));
		Bowl cup = null;
		StartRecipe("Soup", "BowlCopyStep", () => cup = Fill("SideSoupCup", ("Tomato", 3), ("Water", 2)));
		Bowl thermos = RecipeBowl("SoupThermos");

		for (int i = 0; i < 60 && cup != null; i++)
		{
			TestGame.RunFrames(1);
		}
		Assert.True(cup == null);
		Assert.False(thermos == null);
		Assert.False(RecipeManager.Instance.BowlsInRecipe.ContainsKey("SideSoupCup"));
		AssertQuantities(new Dictionary<string, float> { { "Tomato", 3 }, { "Water", 2 } }, thermos.CurrentIngredientsInBowl);
	}

	[Fact]
	public void TheSandwichIsRevealedOnTheCounterForThePayoffBeforeItsLunchBoxStepsAndAnOrderNotMetInItsFoodStepsFails()
	{
		SchoolYardTests.Start();
		TestGame.BuildViewScene("RevealPayoffStep", BuildRevealPayoffStepScene);
		GameObject sandwichPrefab = new GameObject("Sandwich");
		sandwichPrefab.SetActive(false);
		sandwichPrefab.AddComponent<Dessert>();
		Resources.AddPrefab("Dessert/Sandwich", sandwichPrefab);
		// The sandwich, behind its lock as tests may begin, goes on past its food steps, whose trays were not used.
		StartRecipe("Sandwich", "RevealPayoffStep");
		SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
		TestGame.RunFrames(10);
		PayoffContext payoff = Object.FindObjectOfType<PayoffContext>();
		Assert.IsType<PayoffRewardValidationState>(payoff.CurrentState);
		GameObject sandwich = RecipeManager.Instance.GetRecipeItem("Sandwich").gameObject;
		Assert.Equal("CounterAnchor", sandwich.transform.parent.name);
		Assert.True(sandwich.activeInHierarchy);

		RunUntil(() => payoff.CurrentState is PayoffRequirementsFailState);
		Assert.Equal("RevealPayoff", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		RunUntil(() => payoff.CurrentState == null);
		TestGame.RunFrames(60);
		Assert.Equal("LunchBoxShape", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		Assert.False(sandwich.activeSelf);
		Assert.Contains(order, SpecialOrderManager.Instance.SpecialOrders);
		Assert.All(order.Requests, request => Assert.False(request.IsAccomplished));
		Assert.True(RecipeManager.Instance.HideChallenge);
	}

	[Fact]
	public void AThermosChosenAsTheOrderAsksWinsItsGiftWhoseStickerTheLunchBoxStepsThenOfferAndANewOrderReplacesIt()
	{
		SchoolYardTests.Start();
		LunchboxTests.AddPrefabs();
		TestGame.BuildViewScene("ThermosSelectionBowlTransferStep", BuildBowlTransferStepScene<ThermosSelectionBowlTransferStepView>);
		TestGame.BuildViewScene("RevealPayoffStep", BuildRevealPayoffStepScene);
		Resources.AddPrefab("Bowl/SoupBowl", PouringJugPrefab());
		Resources.AddPrefab("Bowl/SideSoupCup", ThermosCupPrefab());
		Resources.AddPrefab("Tray/ThermosTray", MixtureTests.ColorTrayPrefab());
		Resources.AddPrefab("Bowl/SoupThermos", BowlPrefab("SoupThermos"));
		Resources.AddPrefab("Prefabs/Cafeteria/GiftBoxReward", SchoolYardTests.GiftPrefab());
		OpenStep("Soup", "ThermosSelectionBowlTransferStep", "THERMOS_SELECTION_BOWL_TRANSFER_STEP", () => Fill("SoupBowl", ("Water", 2)));
		SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;

		TapTrayItem(order.Requests.Single(request => request.RequestType == "Thermos").RequestValue);
		RecipeStepTests.Drag(BOWL_FROM_POSITION, BOWL_TO_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(30);
		TiltJug(RecipeBowl("SoupBowl"), 60);
		GoOnTo("RevealPayoffStep");
		TestGame.RunFrames(10);
		PayoffContext payoff = Object.FindObjectOfType<PayoffContext>();
		RunUntil(() => payoff.CurrentState is PayoffRequirementsSuccessState);
		Assert.Equal("StickerHeart", payoff.GiftAnchor.GetComponentInChildren<GiftAnimator>().m_InstantiateAnchors.Single(anchor => anchor.activeSelf).GetComponent<LandanoSprite>().SpriteName);
		RunUntil(() => payoff.CurrentState == null);
		Assert.True(RewardManager.IsAchievementComplete("StickerHeart"));
		Assert.True(DynamicOrderManager.Instance.IsRewardUnlocked("Reward1"));
		Assert.Equal("Reward1", RecipeManager.m_LastRewardEarned);
		Assert.DoesNotContain(order, SpecialOrderManager.Instance.SpecialOrders);
		Assert.Single(SpecialOrderManager.Instance.SpecialOrders, held => held.Recipe == "Soup");

		TestGame.RunFrames(60);
		LunchboxTests.GoOnToStep("LunchBoxSticker");
		Assert.Equal("LUNCH_BOX_CUSTOMIZATION_STEP", CurrentView);
		Assert.Contains(Object.FindObjectsOfType<ItemContainer>(), item => item.m_ItemId == "StickerHeart");
	}

	[Fact]
	public void TheSlushFillsItsCupAsLongAsTheJugIsTilted()
	{
		TestGame.BuildViewScene("SlushPouringStep", BuildSlushPouringStepScene);
		Resources.AddPrefab("Bowl/Blender", PouringJugPrefab());
		Resources.AddPrefab("Bowl/SlushCup", BowlPrefab("SlushCup"));
		OpenStep("Kebabs", "SlushPouringStep", "SLUSH_POURING_STEP", () => Fill("SlushBlender", ("Lemonade", 2), ("Ice", 2)));
		Bowl jug = RecipeBowl("SlushBlender");
		Bowl cup = RecipeBowl("SlushCup");
		SlushPouringStepView view = Object.FindObjectOfType<SlushPouringStepView>();
		Assert.Equal(cup.TransferAnchor.position, jug.transform.position);
		Assert.False(view.m_NextButton.gameObject.activeSelf);

		TiltJug(jug, 10);
		float poured = cup.CurrentIngredientsInBowl["Lemonade"];
		Assert.InRange(poured, 0.1f, 1.9f);
		Assert.Equal(poured, cup.CurrentIngredientsInBowl["Ice"], 3);
		Assert.Equal(2f, poured + jug.CurrentIngredientsInBowl["Lemonade"], 3);
		Assert.True(view.m_NextButton.gameObject.activeSelf);
		TestGame.RunFrames(30);
		Assert.Equal(poured, cup.CurrentIngredientsInBowl["Lemonade"]);

		TiltJug(jug, 10);
		Assert.True(cup.CurrentIngredientsInBowl["Lemonade"] > poured);
	}
}
