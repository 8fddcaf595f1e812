using System.Collections.Generic;
using System.Linq;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The steps that top a dessert or move a bowl's content, with their scenes built as the editor saved them and the
/// recipe's items stood in as their prefabs: dipping the kebab into the fruit bowl, sprinkles on the cupcake, greasing
/// the cupcake pan.
/// </summary>
public class ToppingAndTransferTests
{
	private static readonly Vector3 KEBAB_POSITION = new Vector3(-300, -100, 0);
	private static readonly Vector3 FRUIT_BOWL_POSITION = new Vector3(200, -100, 0);
	private static readonly Vector3 TRAY_POSITION = new Vector3(-200, -300, 0);
	private static readonly Vector3 NEXT_BUTTON_POSITION = new Vector3(400, -300, 0);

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

	private static void BuildSprinklesStepScene()
	{
		SprinklesSceneSetup setup = StepScene<SprinklesSceneSetup>("SprinklesStepView", out GameObject root);
		setup.m_DessertAnchor = RecipeStepTests.Anchor("DessertAnchor", Vector3.zero, setup.transform);
		SprinklesStepView view = root.AddComponent<SprinklesStepView>();
		view.m_SceneSetups = new SceneSetup[] { setup };
		view.m_NextButton = NextButton(root.transform);
		root.SetActive(true);
	}

	private static void BuildGreaseStepScene()
	{
		GreaseSceneSetup setup = StepScene<GreaseSceneSetup>("GreaseStepView", out GameObject root);
		setup.m_ItemAnchor = RecipeStepTests.Anchor("PanAnchor", Vector3.zero, setup.transform);
		setup.m_ToolAnchor = RecipeStepTests.Anchor("ToolAnchor", new Vector3(300, 0, 0), setup.transform);
		root.AddComponent<GreaseStepView>().m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}

	private static UIButton NextButton(Transform parent)
	{
		UIButton button = TestGame.Box("NextButton", NEXT_BUTTON_POSITION, new Vector3(100, 100, 1), parent).AddComponent<UIButton>();
		button.m_UIButtonID = 100;
		button.gameObject.SetActive(true);
		return button;
	}

	/// <summary>
	/// A tray whose items (100 wide) are laid out from its position, with the scroll list item of the prefab.
	/// </summary>
	private static void AddTrayPrefabs(string tray, string item, ScrollDataItem itemPrefab)
	{
		GameObject trayObject = new GameObject(tray);
		trayObject.SetActive(false);
		BakingTrayController controller = trayObject.AddComponent<BakingTrayController>();
		controller.m_UIPanel = trayObject.AddComponent<UIPanel>();
		ScrollItemController scroll = RecipeStepTests.Anchor("Scroll", TRAY_POSITION, trayObject.transform).gameObject.AddComponent<ScrollItemController>();
		BakingTrayDataController data = scroll.gameObject.AddComponent<BakingTrayDataController>();
		data.m_ScrollItemController = scroll;
		ItemContainer container = TestGame.Box("Container", Vector3.zero, new Vector3(100, 100, 1)).AddComponent<ItemContainer>();
		Resources.AddPrefab("Tray/Container", container.gameObject);
		TestGame.Set(scroll, "m_ItemContainerTemplate", container);
		TestGame.Set(controller, "m_TrayDataController", data);
		controller.m_SubjectsList.Add(scroll);
		Resources.AddPrefab("Tray/" + tray, trayObject);
		itemPrefab.gameObject.SetActive(false);
		Resources.AddPrefab("Tray/ScrollItem/" + item, itemPrefab.gameObject);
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
	/// A cupcake pan, greased on its canvas, and the grease tool, whose brush is 50 pixels wide.
	/// </summary>
	private static void AddGreasePrefabs()
	{
		GameObject pan = new GameObject("CupcakePan");
		pan.SetActive(false);
		pan.AddComponent<RecipeItem>();
		Canvas<GreaseCanvas>(pan.transform);
		Resources.AddPrefab("RecipeItem/CupcakePan", pan);
		GameObject tool = new GameObject("GreaseTool");
		tool.SetActive(false);
		GreaseTool grease = tool.AddComponent<GreaseTool>();
		TestGame.Set(grease, "m_BrushTexture", Texture2D.whiteTexture);
		TestGame.Set(grease, "m_BrushScale", 12.5f);
		Resources.AddPrefab("ApplianceTool/GreaseTool", tool);
	}

	/// <summary>
	/// A cupcake whose top, 100 wide, is its sprinkles canvas of 100 x 100 pixels, with the sprinkles' hint over it.
	/// </summary>
	private static GameObject CupcakePrefab()
	{
		GameObject cupcake = new GameObject("Cupcake");
		cupcake.SetActive(false);
		cupcake.AddComponent<Dessert>();
		Transform top = RecipeStepTests.Anchor("Top", Vector3.zero, cupcake.transform);
		GameObject hint = RecipeStepTests.Anchor("Hint", Vector3.zero, Canvas<SprinklesCanvas>(top).transform).gameObject;
		hint.AddComponent<MeshRenderer>();
		hint.AddComponent<SprinklesHint>();
		GameObject particles = new GameObject("SprinklesHint");
		particles.SetActive(false);
		particles.AddComponent<ParticleSystem>();
		Resources.AddPrefab(SprinklesHint.PARTICLES_HINT_PREFAB, particles);
		return cupcake;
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

	private static void Tap(Vector3 world)
	{
		Vector2 point = Screen(world);
		TestGame.Tap(point.x, point.y);
	}

	private static string CurrentView
	{
		get { return FlowManager.Instance.CurrentViewNode.Key; }
	}

	/// <summary>
	/// Starts the recipe and goes on from its first step to its step of the scene, whose view opens.
	/// </summary>
	private static void OpenStep(string recipe, string scene, string view)
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe(recipe);
		TestGame.RunFrames(2);
		while (RecipeManager.Instance.GetCurrentRecipeStep().StepSceneName != scene)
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
		OpenStep("Kebabs", "DippingStep", "DIPPING_STEP");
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

	[Fact]
	public void SprinklesPickedInTheTrayAreLaidOnTheCupcakeWhereTheFingerWentAndNowhereElse()
	{
		TestGame.BuildViewScene("SprinklesStep", BuildSprinklesStepScene);
		Resources.AddPrefab("Dessert/Cupcake", CupcakePrefab());
		SprinklesDataItem sprinkles = new GameObject("Sprinkles").AddComponent<SprinklesDataItem>();
		sprinkles.m_BrushTexture = Texture2D.whiteTexture;
		sprinkles.m_BrushScale = 2.5f;
		AddTrayPrefabs("SprinklesTray", "Sprinkles", sprinkles);
		OpenStep("Cupcake", "SprinklesStep", "SPRINKLES_STEP");
		SprinklesCanvas canvas = RecipeManager.Instance.DessertsInRecipe["Cupcake"].GetComponentInChildren<SprinklesCanvas>();
		SprinklesStepView view = Object.FindObjectOfType<SprinklesStepView>();

		Drag(new Vector3(-30, 0, 0), new Vector3(30, 0, 0));
		Assert.All(canvas.CanvasTexture.GetPixels(), pixel => Assert.Equal(0f, pixel.a));
		Assert.False(view.m_NextButton.gameObject.activeSelf);

		ScrollItemController tray = Object.FindObjectOfType<ScrollItemController>();
		Tap(tray.ItemContainers[1].transform.position);
		Assert.Equal(1f, RecipeManager.Instance.GetCurrentRecipeStep().AddedItems["ChocolateSprinkles"]);
		Assert.True(view.m_NextButton.gameObject.activeSelf);
		Assert.True(canvas.GetComponentInChildren<ParticleSystem>().isPlaying);

		Drag(new Vector3(-30, 0, 0), new Vector3(30, 0, 0));
		Drag(new Vector3(-30, 200, 0), new Vector3(30, 200, 0));
		// Stamps centred from pixel 20 to pixel 80 of row 50: columns 15 to 84, rows 45 to 54.
		Color[] pixels = canvas.CanvasTexture.GetPixels();
		int[] painted = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].a > 0).ToArray();
		Assert.Equal(70 * 10, painted.Length);
		Assert.All(painted, i => Assert.InRange(i % 100, 15, 84));
		Assert.All(painted, i => Assert.InRange(i / 100, 45, 54));
	}

	[Fact]
	public void RubbingThePanGreasesTheShareTheFingerCoveredAndPastTheThresholdGreasesItAllAndEndsTheStep()
	{
		TestGame.BuildViewScene("GreaseStep", BuildGreaseStepScene);
		AddGreasePrefabs();
		OpenStep("Cupcake", "GreaseStep", "GREASE_STEP");
		GreaseCanvas canvas = RecipeManager.Instance.CustomRecipeItemsInRecipe["CupcakePan"].GetComponentInChildren<GreaseCanvas>();

		Drag(new Vector3(-45, -25, 0), new Vector3(45, -25, 0));
		TestGame.RunFrames(2);
		Assert.Equal(0.5f, canvas.RevealedRatio, 3);
		Assert.Equal("Grease", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);

		Drag(new Vector3(-45, 25, 0), new Vector3(45, 25, 0));
		TestGame.RunFrames(2);
		Assert.All(canvas.CanvasTexture.GetPixels(), pixel => Assert.Equal(Color.white, pixel));
		Assert.Equal("Bake", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}
}
