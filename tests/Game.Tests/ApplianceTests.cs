/*
 * Drives the freeze, bake and boil steps and the muffin cups step of three recipes through the
 * game's own flow, with simulated touches and frame runs. The constructor builds each step's view
 * scene and registers every appliance, tray, recipe item and button under the resource path the
 * recipes load it from. It then launches the flow at the main menu. Each test uses OpenRecipeStep
 * to reach a step, presses the appliance button at a fixed screen point and checks the appliance's
 * private state through reflection. Prefab builders fill private fields with TestGame.Set while
 * their objects are still inactive, so Awake and OnEnable only ever see wired fields.
 */
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The steps that bake, freeze and boil, with their scenes built as the editor saved them and the appliances and
/// recipe items stood in as their prefabs: the appliance menu with its locked appliance, the kebabs' freezer, the
/// cupcakes' oven, the soup's boiler; and the muffin cups dragged onto their plate.
/// </summary>
public class ApplianceTests
{
	/// <summary>
	/// The screen points that the helpers tap and hold. The button point matches where
	/// AppliancePrefab places every appliance's button, and the two menu points are where the menu
	/// is asserted to lay out its two buttons.
	/// </summary>
	private static readonly Vector3 APPLIANCE_BUTTON_POSITION = new Vector3(300, -250, 0);
	private static readonly Vector3 FREE_APPLIANCE_POSITION = new Vector3(-100, 0, 0);
	private static readonly Vector3 PAID_APPLIANCE_POSITION = new Vector3(100, 0, 0);

	public ApplianceTests()
	{
		// The start, the first steps of the soup and the cupcakes with their bowls, and the special order panel.
		new MixtureTests();
		TestGame.BuildViewScene("ApplianceMenu", () => new GameObject("ApplianceMenu").AddComponent<ApplianceMenu>());
		TestGame.BuildViewScene("ApplianceSelectionStep", BuildApplianceSelectionStepScene);
		// The bake and freeze steps get a flash for the end of a failed sequence; the boiling step
		// gets none.
		TestGame.BuildViewScene("BakeStep", () => BuildStepScene<BakeStepView>().m_FlashAnimation = Flash());
		TestGame.BuildViewScene("FreezeStep", () => BuildStepScene<FreezeStepView>().m_FlashAnimation = Flash());
		TestGame.BuildViewScene("BoilingStep", () => BuildStepScene<BoilingStepView>());
		TestGame.BuildViewScene("ThreadingStep", AssemblingTests.BuildThreadingScene);
		// The kebab tray comes from AssemblingTests with true and the muffin cups tray with false.
		Resources.AddPrefab("Tray/KebabTray", AssemblingTests.TrayPrefab(true));
		Resources.AddPrefab("Dessert/Kebab", AssemblingTests.KebabPrefab());
		TestGame.BuildViewScene("AddOneToManyAnchorsStep", BuildMuffinCupsStepScene);
		Resources.AddPrefab("Tray/MuffinCupsTray", AssemblingTests.TrayPrefab(false));
		Resources.AddPrefab("AnchorItems/MuffinCups/Pink", MuffinCupsPrefab("Pink"));
		Resources.AddPrefab("ApplianceButton", ApplianceButtonPrefab());
		Resources.AddPrefab("ApplianceButtonEnhanced", LockableApplianceButtonPrefab());
		Resources.AddPrefab("BasicOven", OvenPrefab<LunchboxBasicOven>("BasicOven"));
		// The improved oven gets its fan before it is registered, since the registered object is
		// what the step copies.
		GameObject improvedOven = OvenPrefab<LunchboxImprovedOven>("ImprovedOven");
		TestGame.Set(improvedOven.GetComponent<LunchboxImprovedOven>(), "m_Fan", RecipeStepTests.Anchor("Fan", Vector3.zero, improvedOven.transform));
		Resources.AddPrefab("ImprovedOven", improvedOven);
		Resources.AddPrefab("BasicFreezer", AppliancePrefab<LunchboxBasicFreezer>("BasicFreezer"));
		Resources.AddPrefab("Boiler", BoilerPrefab());
		Resources.AddPrefab("Bowl/MuffinPlate", MuffinPlatePrefab());
		// A bare inactive Bowl is enough for the kebabs' FruitBowl, which the freezer test only
		// reparents.
		GameObject fruitBowl = new GameObject("FruitBowl");
		fruitBowl.SetActive(false);
		fruitBowl.AddComponent<Bowl>();
		Resources.AddPrefab("Bowl/FruitBowl", fruitBowl);
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		// Two frames let the flow reach the main menu before any test loads a recipe.
		TestGame.RunFrames(2);
	}

	#region Scenes and prefabs
	/// <summary>
	/// Returns the bare view component on a new root named after the type, so BuildViewScene has
	/// one object to register.
	/// </summary>
	internal static T BuildStepScene<T>() where T : View
	{
		GameObject root = new GameObject(typeof(T).Name);
		return root.AddComponent<T>();
	}

	private static void BuildApplianceSelectionStepScene()
	{
		// The root stays inactive until its scene setup and the setup's private anchor are in
		// place, so the view's Awake finds them.
		GameObject root = new GameObject("ApplianceSelectionStepView");
		root.SetActive(false);
		ApplianceSelectionSceneSetup setup = new GameObject("SceneSetup").AddComponent<ApplianceSelectionSceneSetup>();
		setup.transform.SetParent(root.transform);
		TestGame.Set(setup, "m_ApplianceAnchor", RecipeStepTests.Anchor("ApplianceAnchor", Vector3.zero, setup.transform));
		root.AddComponent<ApplianceSelectionStepView>().m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}

	/// <summary>
	/// The white flash that ends a failed sequence.
	/// </summary>
	private static BakingFlash Flash()
	{
		// Kept inactive while the renderer is set into the private field, then switched on so the
		// flash's own start-up runs with it.
		GameObject flashObject = new GameObject("Flash");
		flashObject.SetActive(false);
		BakingFlash flash = flashObject.AddComponent<BakingFlash>();
		TestGame.Set(flash, "m_Renderer", flashObject.AddComponent<MeshRenderer>());
		flashObject.SetActive(true);
		return flash;
	}

	/// <summary>
	/// The button of a free appliance, with the appliance's icon.
	/// </summary>
	private static GameObject ApplianceButtonPrefab()
	{
		// Both button prefabs are 150 by 150 boxes, about the size of the tap targets the menu
		// test hits at the two menu points.
		GameObject button = TestGame.Box("ApplianceButton", Vector3.zero, new Vector3(150, 150, 1));
		button.AddComponent<CustomApplianceButton>().m_ApplianceIcon = RecipeStepTests.Anchor("Icon", Vector3.zero, button.transform).gameObject.AddComponent<LandanoSprite>();
		return button;
	}

	/// <summary>
	/// The button of a paid appliance, with its lock.
	/// </summary>
	private static GameObject LockableApplianceButtonPrefab()
	{
		// Unlike the free button, this one gets no icon; its lock child is what the tests check
		// for being shown or hidden.
		GameObject button = TestGame.Box("ApplianceButtonEnhanced", Vector3.zero, new Vector3(150, 150, 1));
		button.AddComponent<ApplianceLockableButton>();
		TestGame.Set(button.AddComponent<ApplianceLockableItem>(), "m_Lock", RecipeStepTests.Anchor("Lock", Vector3.zero, button.transform).gameObject);
		return button;
	}

	/// <summary>
	/// A push-button appliance: its button below on the right, the dessert's anchor in its middle, a space 400 wide
	/// and 300 high for the dessert, and its idle hint.
	/// </summary>
	private static GameObject AppliancePrefab<T>(string name) where T : PushButtonApplianceTool
	{
		// Left inactive and returned that way; only the children the tests touch are switched on,
		// so they come alive together with the appliance.
		GameObject applianceObject = new GameObject(name);
		applianceObject.SetActive(false);
		T appliance = applianceObject.AddComponent<T>();
		// The button sits at the same point that HoldApplianceButton and the tests touch, so a
		// touch there lands on the UIButton added to the subject list.
		GameObject button = TestGame.Box("Button", APPLIANCE_BUTTON_POSITION, new Vector3(120, 120, 1), applianceObject.transform);
		button.SetActive(true);
		appliance.m_SubjectsList.Add(button.AddComponent<UIButton>());
		TestGame.Set(appliance, "m_DessertAnchor", RecipeStepTests.Anchor("DessertAnchor", Vector3.zero, applianceObject.transform));
		// The space is a Box whose BoxCollider is handed over as the dessert space.
		GameObject space = TestGame.Box("DessertSpace", Vector3.zero, new Vector3(400, 300, 1), applianceObject.transform);
		space.SetActive(true);
		TestGame.Set(appliance, "m_DessertSpace", space.GetComponent<BoxCollider>());
		TestGame.Set(appliance, "m_Hint", RecipeStepTests.Anchor("Hint", Vector3.zero, applianceObject.transform).gameObject.AddComponent<HintAnimation>());
		// The fail sound is loaded through Resources like the prefabs the constructor registers.
		TestGame.Set(appliance, "m_FailSFX", Resources.Load<AudioClip>("SFX/ApplianceFail"));
		return applianceObject;
	}

	/// <summary>
	/// A muffin oven: two muffins that rise in it, and its smokes.
	/// </summary>
	private static GameObject OvenPrefab<T>(string name) where T : LunchboxOven
	{
		// Builds the whole push-button appliance first, then adds what only ovens have.
		GameObject oven = AppliancePrefab<T>(name);
		Transform muffins = RecipeStepTests.Anchor("Muffins", Vector3.zero, oven.transform);
		for (int i = 0; i < 2; i++)
		{
			Transform muffin = RecipeStepTests.Anchor("Muffin" + i, Vector3.zero, muffins);
			muffin.gameObject.AddComponent<MeshRenderer>();
			// Each clip is one second long, so the bake test can compare its normalized time
			// directly with the rise it expects.
			muffin.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { name = "CupCakeRising", length = 1f }, "CupCakeRising");
		}
		// MuffinColor later reads the first Renderer under this Muffins object, which is Muffin0.
		TestGame.Set(oven.GetComponent<LunchboxOven>(), "m_MuffinObjects", muffins.gameObject);
		TestGame.Set(oven.GetComponent<LunchboxOven>(), "m_Smoke", RecipeStepTests.Anchor("Smoke", Vector3.zero, oven.transform).gameObject.AddComponent<SmokeCreator>());
		GameObject ovenSmoke = RecipeStepTests.Anchor("OvenSmoke", Vector3.zero, oven.transform).gameObject;
		// The smoke's renderer list has one renderer, whose material alpha the bake test checks.
		TestGame.Set(ovenSmoke.AddComponent<OvenSmoke>(), "m_Renderers", new List<Renderer> { ovenSmoke.AddComponent<MeshRenderer>() });
		TestGame.Set(oven.GetComponent<LunchboxOven>(), "m_OvenSmoke", ovenSmoke.GetComponent<OvenSmoke>());
		return oven;
	}

	/// <summary>
	/// The boiler: a bubble that boils while the button is held, the soup's layer that fades in, and the animation of
	/// the soup that boils up and of the soup that boils over.
	/// </summary>
	internal static GameObject BoilerPrefab()
	{
		GameObject boilerObject = AppliancePrefab<Boiler>("Boiler");
		Boiler boiler = boilerObject.GetComponent<Boiler>();
		Animation soup = RecipeStepTests.Anchor("Soup", Vector3.zero, boilerObject.transform).gameObject.AddComponent<Animation>();
		soup.AddClip(new AnimationClip { name = "BoilingEvolution", length = 1f }, "BoilingEvolution");
		// Both the rise and the overflow clips live on one Animation, and that Animation is the
		// fail animation; a test sets the field to null to check that the boiler still starts
		// again without it.
		soup.AddClip(new AnimationClip { name = "SoupFail", length = 1f }, "SoupFail");
		TestGame.Set(boiler, "m_FailAnimation", soup);
		Animation bubble = RecipeStepTests.Anchor("Bubble", Vector3.zero, boilerObject.transform).gameObject.AddComponent<Animation>();
		// A half-second clip set as the default clip, in a one-item array of boiling animations.
		bubble.clip = new AnimationClip { name = "Bubble", length = 0.5f };
		TestGame.Set(boiler, "m_BoilingAnimation", new[] { bubble });
		GameObject layer = RecipeStepTests.Anchor("SoupLayer", Vector3.zero, boilerObject.transform).gameObject;
		layer.AddComponent<MeshRenderer>();
		TestGame.Set(boiler, "m_AnimationToFade", new[] { layer });
		// The boiler's completion step is 0.2 here.
		TestGame.Set(boiler, "m_CompletionRatioIncrementStep", 0.2f);
		return boilerObject;
	}

	/// <summary>
	/// The muffin plate: seen from above, with three holes 100 apart for the cups, until it goes in the oven, then from
	/// the side with the cups chosen; the batter in its mold rises.
	/// </summary>
	internal static GameObject MuffinPlatePrefab()
	{
		// Inactive while the views, content, holes and cup sprites are wired, like the other
		// prefabs.
		GameObject plateObject = new GameObject("MuffinPlate");
		plateObject.SetActive(false);
		MuffinPlate plate = plateObject.AddComponent<MuffinPlate>();
		TestGame.Set(plate, "m_SideView", RecipeStepTests.Anchor("SideView", Vector3.zero, plateObject.transform).gameObject);
		TestGame.Set(plate, "m_TopView", RecipeStepTests.Anchor("TopView", Vector3.zero, plateObject.transform).gameObject);
		BowlContentController content = RecipeStepTests.Anchor("Content", Vector3.zero, plateObject.transform).gameObject.AddComponent<BowlContentController>();
		// One bowl content, Cups, is what dropped cups get parented to in the cups test.
		TestGame.Set(content, "m_BowlContents", new List<BowlContent> { RecipeStepTests.Anchor("Cups", Vector3.zero, content.transform).gameObject.AddComponent<BowlContent>() });
		for (int i = 0; i < 3; i++)
		{
			// Holes at x -100, 0 and 100 from the plate's centre, each 60 by 60. The cups prefab
			// uses the same spacing, so the three cups line up with the three holes.
			RecipeStepTests.Anchor("Hole" + i, new Vector3(-100 + i * 100, 0, 0), plateObject.transform).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		}
		TestGame.Set(plate, "m_SideViewCupsFront", new List<LandanoSprite> { RecipeStepTests.Anchor("CupFront", Vector3.zero, plateObject.transform).gameObject.AddComponent<LandanoSprite>() });
		TestGame.Set(plate, "m_SideViewCupsBack", new List<LandanoSprite> { RecipeStepTests.Anchor("CupBack", Vector3.zero, plateObject.transform).gameObject.AddComponent<LandanoSprite>() });
		// MoldInOven's mixture is the Batter transform whose y scale the bake test expects above 1
		// once the oven is OK.
		TestGame.Set(plateObject.AddComponent<MoldInOven>(), "m_Mixture", RecipeStepTests.Anchor("Batter", Vector3.zero, plateObject.transform));
		return plateObject;
	}

	/// <summary>
	/// A set of three muffin cups 100 apart, and the hint's hand that goes from them to the plate.
	/// </summary>
	private static GameObject MuffinCupsPrefab(string name)
	{
		GameObject cupsObject = new GameObject(name);
		cupsObject.SetActive(false);
		// The RecipeItem marks the set as something the tray can add to the recipe; the cups test
		// finds it under AddedItems by its name.
		cupsObject.AddComponent<RecipeItem>();
		List<MuffinCupDraggableItem> cups = new List<MuffinCupDraggableItem>();
		for (int i = 0; i < 3; i++)
		{
			MuffinCupDraggableItem cup = RecipeStepTests.Anchor("Cup" + i, new Vector3(-100 + i * 100, 0, 0), cupsObject.transform).gameObject.AddComponent<MuffinCupDraggableItem>();
			// The cups' 80 by 80 colliders are larger than the holes' 60 by 60.
			cup.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
			cups.Add(cup);
		}
		GameObject curveObject = RecipeStepTests.Anchor("Curve", Vector3.zero, cupsObject.transform).gameObject;
		CubicBezierCurve curve = curveObject.AddComponent<CubicBezierCurve>();
		foreach (string point in new[] { "m_StartPoint", "m_StartControlPoint", "m_EndControlPoint", "m_EndPoint" })
		{
			// Only the start point sits at x 0; the two control points and the end point are all
			// at 500, so the hint's curve is a straight run 500 to the right.
			TestGame.Set(curve, point, RecipeStepTests.Anchor(point, new Vector3(point == "m_StartPoint" ? 0 : 500, 0, 0), curveObject.transform));
		}
		CurveHint hint = RecipeStepTests.Anchor("Hint", Vector3.zero, cupsObject.transform).gameObject.AddComponent<CurveHint>();
		TestGame.Set(hint, "m_Curve", curve);
		TestGame.Set(hint, "m_Hand", RecipeStepTests.Anchor("Hand", Vector3.zero, hint.transform));
		// The manager owns the three cups in order and the hint; the cups test checks that the
		// hand hides once a cup is placed and shows again when one goes back.
		MuffinCupDraggableItemManager manager = cupsObject.AddComponent<MuffinCupDraggableItemManager>();
		TestGame.Set(manager, "m_MuffinCups", cups);
		TestGame.Set(manager, "m_Hint", hint);
		return cupsObject;
	}

	/// <summary>
	/// The muffin cups step: the plate on the right, the cups chosen coming in on the left.
	/// </summary>
	private static void BuildMuffinCupsStepScene()
	{
		GameObject root = new GameObject("AddOneToManyAnchorsStepView");
		root.SetActive(false);
		AddOneToManyAnchorsSceneSetup setup = new GameObject("SceneSetup").AddComponent<AddOneToManyAnchorsSceneSetup>();
		setup.transform.SetParent(root.transform);
		// The plate's spot is 200 to the right and the cups start 300 to the left and 100 up.
		setup.m_MuffPlateLocation = RecipeStepTests.Anchor("PlateLocation", new Vector3(200, 0, 0), setup.transform);
		setup.m_MuffinCupsStartLocation = RecipeStepTests.Anchor("CupsLocation", new Vector3(-300, 100, 0), setup.transform);
		root.AddComponent<AddOneToManyAnchorsStepView>().m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}
	#endregion

	#region Helpers
	/// <summary>
	/// Holds the appliance's button down for the seconds, then releases it.
	/// </summary>
	private static void HoldApplianceButton(float seconds)
	{
		// The touch begins and ends at the same point; the appliance sees the hold as lasting for
		// the frames in between.
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Began);
		// The seconds are turned into a whole number of frames. For example, 6 s on the freezer at
		// 0.1 a second gives 0.6, between its OK point of 0.52 and its fail point of 0.72.
		TestGame.RunFrames(Mathf.RoundToInt(seconds / EngineLoop.FrameStep));
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Ended);
	}

	private static PushButtonApplianceTool.eState StateOf(PushButtonApplianceTool appliance)
	{
		// GetField returns null if the private field is renamed or removed, and GetValue then
		// throws, so such a change shows up as an exception and not as a wrong state.
		return (PushButtonApplianceTool.eState)typeof(PushButtonApplianceTool).GetField("m_CurrentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(appliance);
	}

	/// <summary>
	/// Loads the recipe, lets the test fill its bowls, and goes through its first steps with the pause popup's next step.
	/// </summary>
	private static void OpenRecipeStep(string recipe, int stepsToPass, System.Action fill = null)
	{
		// Thirty frames let the recipe load before fill runs, so fill can reach the recipe's
		// bowls, such as the MixingBowl that gets food colouring.
		RecipeManager.Instance.LoadRecipe(recipe);
		TestGame.RunFrames(30);
		if (fill != null)
		{
			fill();
		}
		// Each pass moves one step: through the pause popup's NEXT_STEP when the current node has
		// a view, through GoToNextStep when it has none. A count of 4 on the cupcakes ends at the
		// appliance menu and 3 ends at the cups step.
		for (int i = 0; i < stepsToPass; i++)
		{
			if (FlowManager.Instance.CurrentViewNode.View == null)
			{
				// A step whose scene these tests do not build (the grease step) goes on through the recipe manager.
				RecipeManager.Instance.GoToNextStep();
				TestGame.RunFrames(60);
			}
			else
			{
				RecipeStepTests.NavigateFromPausePopup("NEXT_STEP");
			}
		}
		// Sixty more frames let the last step's view open before the test looks at it.
		TestGame.RunFrames(60);
	}

	/// <summary>
	/// Opens the cupcakes' bake step, whose menu opens over it, and chooses the basic oven.
	/// </summary>
	private static LunchboxOven OpenBakeStepWithTheBasicOven(System.Action fill = null)
	{
		// The cupcakes' fourth step opens the appliance menu over the bake step; the free slot is
		// the basic oven.
		OpenRecipeStep("Cupcake", 4, fill);
		Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);
		MixtureTests.Tap(FREE_APPLIANCE_POSITION);
		TestGame.RunFrames(30);
		Assert.Equal("BAKE_STEP", RecipeStepTests.CurrentView);
		// The cast holds for both ovens, since OvenPrefab only builds LunchboxOven types.
		return (LunchboxOven)Object.FindObjectOfType<BakeStepView>().SelectedOven;
	}

	private static Color MuffinColor(LunchboxOven oven)
	{
		// The material's _BaseColor is read from Muffin0's renderer; it is white before a fail and
		// the colour of the batter's drops after a bake.
		return oven.transform.Find("Muffins").GetComponentInChildren<Renderer>().material.GetColor("_BaseColor");
	}
	#endregion

	[Fact]
	public void TheApplianceMenuListsTheAppliancesKeepsThePaidOneLockedAndPutsTheFreeOneChosenInTheStep()
	{
		OpenRecipeStep("Kebabs", 2);
		Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);
		ApplianceButton[] buttons = Object.FindObjectOfType<ApplianceMenu>().GetComponentsInChildren<ApplianceButton>();
		// The menu lists the free freezer first and the paid one second, in child order.
		Assert.Equal(new[] { "BasicFreezer", "ImprovedFreezer" }, System.Array.ConvertAll(buttons, button => button.m_ApplianceName));
		Assert.Equal(PAID_APPLIANCE_POSITION, buttons[1].transform.position);
		Assert.Equal(new Vector3(-5, -5, -0.02f), buttons[0].m_ApplianceIcon.transform.localPosition);
		Assert.Equal(new Vector3(1.2f, 1.2f, 1), buttons[0].m_ApplianceIcon.transform.localScale);
		Assert.IsType<ApplianceLockableButton>(buttons[1]);
		// The paid button's lock child is shown while the kitchen tools are not bought.
		Assert.True(buttons[1].transform.Find("Lock").gameObject.activeSelf);

		// Tapping the locked appliance opens the store instead of the step, and CLOSE comes back
		// to the menu.
		MixtureTests.Tap(PAID_APPLIANCE_POSITION);
		TestGame.RunFrames(2);
		Assert.Equal("STORE_POPUP", RecipeStepTests.CurrentView);
		FlowManager.Instance.TriggerAction("CLOSE");
		TestGame.RunFrames(2);
		Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);

		MixtureTests.Tap(FREE_APPLIANCE_POSITION);
		TestGame.RunFrames(60);
		Assert.Equal("FREEZE_STEP", RecipeStepTests.CurrentView);
		// The choice is kept under the appliance kind, here Freezer, in the recipe's selected
		// appliances.
		Assert.Equal("BasicFreezer", RecipeManager.Instance.Recipe.SelectedAppliances["Freezer"]);
		FreezeStepView freezeStep = Object.FindObjectOfType<FreezeStepView>();
		Assert.IsType<LunchboxBasicFreezer>(freezeStep.SelectedFreezer);
		// Choosing the freezer moves the recipe's fruit bowl under the freezer's dessert anchor.
		Assert.Same(RecipeManager.Instance.BowlsInRecipe["FruitBowl"].transform.parent, freezeStep.SelectedFreezer.DessertAnchor);
	}

	[Fact]
	public void TheFreezerHeldTooLongFailsAndStartsAgainAfterTheFlashAndReleasedInTheWindowFreezesTheKebabs()
	{
		OpenRecipeStep("Kebabs", 2);
		MixtureTests.Tap(FREE_APPLIANCE_POSITION);
		TestGame.RunFrames(60);
		Freezer freezer = Object.FindObjectOfType<FreezeStepView>().SelectedFreezer;

		// The basic freezer cools 0.1 a second: it is OK from 0.52 and fails at 0.72.
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Began);
		// 150 frames leave the cooling below 0.52 and 75 more take it past 0.72 with the button
		// still held, so the fail comes from holding and not from releasing.
		TestGame.RunFrames(150);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(freezer));
		TestGame.RunFrames(75);
		Assert.Equal(PushButtonApplianceTool.eState.FAIL, StateOf(freezer));
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Ended);
		// The state stays FAIL for the first 20 frames after the release, then is NORMAL 20 frames
		// later, and the step is still open for another try.
		TestGame.RunFrames(20);
		Assert.Equal(PushButtonApplianceTool.eState.FAIL, StateOf(freezer));
		TestGame.RunFrames(20);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(freezer));
		Assert.Equal("FREEZE_STEP", RecipeStepTests.CurrentView);

		// 6 s at 0.1 a second is 0.6, inside the window, so the release succeeds and the recipe
		// moves on to the step named Dip.
		HoldApplianceButton(6f);
		TestGame.RunFrames(2);
		Assert.Equal(PushButtonApplianceTool.eState.SUCCESS, StateOf(freezer));
		Assert.Equal("Dip", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void TheOvenReleasedInTheWindowBakesTheMuffinsWhoseBatterRisesAndTheRecipeGoesOn()
	{
		LunchboxOven oven = OpenBakeStepWithTheBasicOven();
		MuffinPlate plate = (MuffinPlate)RecipeManager.Instance.BowlsInRecipe["MuffinPlate"];
		Transform batter = plate.transform.Find("Batter");
		Animation muffin = oven.transform.Find("Muffins").GetComponentInChildren<Animation>();

		// The basic oven bakes 0.25 a second: the muffins rise to their top at 0.6, where it is OK, and burn at 0.85.
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Began);
		TestGame.RunFrames(36);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(oven));
		// The smoke alpha below expects a baking ratio of 0.3, which at 0.25 a second is 1.2 s of
		// holding. Halfway to the top at 0.6, the rise clip's normalized time is 0.5, checked to
		// one decimal place.
		Assert.Equal(0.5f, muffin["CupCakeRising"].normalizedTime, 1);
		// The alpha is 0.15 + 0.85 × 0.3 = 0.405, checked to two decimal places.
		Assert.Equal(0.15f + 0.85f * 0.3f, oven.transform.Find("OvenSmoke").GetComponent<Renderer>().material.color.a, 2);
		// After 45 more frames the state is OK, and the batter in the plate has grown taller than
		// its starting height.
		TestGame.RunFrames(45);
		Assert.Equal(PushButtonApplianceTool.eState.OK, StateOf(oven));
		Assert.True(batter.localScale.y > 1f);

		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Ended);
		TestGame.RunFrames(2);
		Assert.Equal(PushButtonApplianceTool.eState.SUCCESS, StateOf(oven));
		// Thirty frames after the success, the view is no longer the bake step.
		TestGame.RunFrames(30);
		Assert.NotEqual("BAKE_STEP", RecipeStepTests.CurrentView);
	}

	[Fact]
	public void TheOvenHeldTooLongBurnsTheMuffinsAndStartsAgainWithThemAsTheyWentIn()
	{
		LunchboxOven oven = OpenBakeStepWithTheBasicOven();

		// 3.5 s at 0.25 a second is 0.875, past the 0.85 burn point, so the state is already FAIL
		// at release.
		HoldApplianceButton(3.5f);
		Assert.Equal(PushButtonApplianceTool.eState.FAIL, StateOf(oven));
		TestGame.RunFrames(15);
		Color burning = MuffinColor(oven);
		// Fifteen frames into the fail, the muffin colour is partway to burnt, with a red channel
		// strictly between 0 and 1.
		Assert.True(burning.r > 0f && burning.r < 1f);
		TestGame.RunFrames(20);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(oven));
		// After the restart the muffins are white again, as they went in.
		Assert.Equal(Color.white, MuffinColor(oven));
		Assert.Equal("BAKE_STEP", RecipeStepTests.CurrentView);
	}

	[Fact]
	public void BlueDropsInTheBatterGiveBlueMuffinsAfterBaking()
	{
		// Three blue drops go into the mixing bowl before the steps are passed, so the bake starts
		// from coloured batter.
		LunchboxOven oven = OpenBakeStepWithTheBasicOven(() => ((Bowl)RecipeManager.Instance.GetRecipeItem("MixingBowl")).AddFoodColoring("FoodColoringBlue", 3));
		// 2.7 s at 0.25 a second is 0.675, between 0.6 and 0.85, so the bake succeeds.
		HoldApplianceButton(2.7f);
		TestGame.RunFrames(2);
		Assert.Equal(PushButtonApplianceTool.eState.SUCCESS, StateOf(oven));
		Assert.Equal(ColorExtensions.FromHex("0079C2"), MuffinColor(oven));
	}

	[Fact]
	public void TheBoilerBoilsTheSoupUpHeldTooLongItBoilsOverAndStartsAgainAndReleasedInTheWindowTheSoupGoesOnToBeBlended()
	{
		OpenRecipeStep("Soup", 2);
		Assert.Equal("BOILING_STEP", RecipeStepTests.CurrentView);
		Boiler boiler = Object.FindObjectOfType<BoilingStepView>().Boiler;
		// Like the freezer, the boiler holds the recipe's blender under its dessert anchor.
		Assert.Same(RecipeManager.Instance.BowlsInRecipe["Blender"].transform.parent, boiler.DessertAnchor);
		Animation soup = boiler.transform.Find("Soup").GetComponent<Animation>();

		// The boiler heats 0.2 a second: it is OK from 0.6 and boils over at 0.8.
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Began);
		TestGame.RunFrames(75);
		Assert.Equal(0.5f, soup["BoilingEvolution"].normalizedTime, 1);
		// 51 more frames with the button still held push the heat past 0.8, and the state becomes
		// FAIL with the overflow clip playing.
		TestGame.RunFrames(51);
		Assert.Equal(PushButtonApplianceTool.eState.FAIL, StateOf(boiler));
		Assert.True(soup.IsPlaying("SoupFail"));
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Ended);
		// Thirty-five frames after release the boiler is back to NORMAL and the boiling step is
		// still open.
		TestGame.RunFrames(35);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(boiler));
		Assert.Equal("BOILING_STEP", RecipeStepTests.CurrentView);

		// 3.5 s at 0.2 a second is 0.7, between 0.6 and 0.8, so the soup is boiled. After 30
		// frames the recipe is on Blend and the blender is back under the recipe manager.
		HoldApplianceButton(3.5f);
		TestGame.RunFrames(30);
		Assert.Equal("Blend", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		Assert.Same(RecipeManager.Instance.transform, RecipeManager.Instance.BowlsInRecipe["Blender"].transform.parent);
	}

	[Fact]
	public void ABoilerWithoutItsFailAnimationStillStartsAgainAfterTheSoupBoilsOver()
	{
		// A fresh boiler prefab is registered over the one from the constructor, with its fail
		// animation cleared.
		GameObject boilerObject = BoilerPrefab();
		TestGame.Set(boilerObject.GetComponent<Boiler>(), "m_FailAnimation", null);
		Resources.AddPrefab("Boiler", boilerObject);
		OpenRecipeStep("Soup", 2);
		Boiler boiler = Object.FindObjectOfType<BoilingStepView>().Boiler;

		// 4.5 s at 0.2 a second is 0.9, past 0.8, so the boiler fails even without an overflow
		// clip, and 35 frames later it is NORMAL again.
		HoldApplianceButton(4.5f);
		Assert.Equal(PushButtonApplianceTool.eState.FAIL, StateOf(boiler));
		TestGame.RunFrames(35);
		Assert.Equal(PushButtonApplianceTool.eState.NORMAL, StateOf(boiler));
	}

	[Fact]
	public void TheTrayListsTheMuffinCupsAndThoseChosenDraggedOntoThePlateLandInItsHolesOneOnATakenHoleGoesBackAndTheStepEndsOnceAllAreIn()
	{
		OpenRecipeStep("Cupcake", 3);
		Assert.Equal("ADD_ONE_TO_MANY_ANCHORS_STEP", RecipeStepTests.CurrentView);
		BakingTrayController tray = Object.FindObjectOfType<BakingTrayController>();
		// The tray lists the cup sets in the order Pink, Blue.
		Assert.Equal(new[] { "Pink", "Blue" }, tray.TrayDataController.m_ScrollItemController.ItemContainers.ConvertAll(container => container.GetComponent<ItemContainer>().m_ItemId));

		Vector2 pink = RecipeStepTests.Screen(AssemblingTests.TrayItem("Pink"));
		// Tapping Pink adds the set to the step and gives the plate's side-view cups the Pink
		// sprites.
		TestGame.Tap(pink.x, pink.y);
		TestGame.RunFrames(60);
		MuffinPlate plate = (MuffinPlate)RecipeManager.Instance.BowlsInRecipe["MuffinPlate"];
		Assert.Equal("PinkFront", plate.transform.Find("CupFront").GetComponent<LandanoSprite>().SpriteName);
		Assert.Equal("PinkBack", plate.transform.Find("CupBack").GetComponent<LandanoSprite>().SpriteName);
		Assert.True(RecipeManager.Instance.GetCurrentRecipeStep().AddedItems.ContainsKey("Pink"));
		MuffinCupDraggableItem[] cups = Object.FindObjectOfType<MuffinCupDraggableItemManager>().GetComponentsInChildren<MuffinCupDraggableItem>();
		Transform hand = Object.FindObjectOfType<CurveHint>().transform.Find("Hand");
		// The holes are collected before any cup is on the plate. Cups carry BoxCollider2D too and
		// become children of the plate's content, so a later call would return them as well.
		BoxCollider2D[] holes = plate.GetComponentsInChildren<BoxCollider2D>();

		// A cup dropped on a free hole takes it, the hole's collider is switched off so no other
		// cup can take it, and the cup goes under the plate's current content.
		RecipeStepTests.Drag(cups[0].transform.position, holes[1].transform.position);
		Assert.Same(holes[1], cups[0].CupHole);
		Assert.False(holes[1].enabled);
		Assert.Same(plate.BowlContentController.CurrentBowlContent.transform, cups[0].transform.parent);
		// A hundred frames after the first cup lands, the hint's hand is hidden.
		TestGame.RunFrames(100);
		Assert.False(hand.gameObject.activeSelf);

		Vector3 secondCup = cups[1].transform.position;
		// A cup dropped on the taken middle hole gets no hole, returns to where it started, and
		// brings the hint back.
		RecipeStepTests.Drag(secondCup, holes[1].transform.position);
		TestGame.RunFrames(30);
		Assert.Null(cups[1].CupHole);
		Assert.Equal(secondCup, cups[1].transform.position);
		Assert.True(hand.gameObject.activeSelf);
		Assert.Equal("ADD_ONE_TO_MANY_ANCHORS_STEP", RecipeStepTests.CurrentView);

		RecipeStepTests.Drag(cups[1].transform.position, holes[0].transform.position);
		RecipeStepTests.Drag(cups[2].transform.position, holes[2].transform.position);
		// With all three holes filled, the step ends and the appliance menu opens. The last cup
		// rests 0.5 in z above its hole, and the plate now shows its side view.
		TestGame.RunFrames(90);
		Assert.Equal(holes[2].transform.position + new Vector3(0, 0, 0.5f), cups[2].transform.position);
		Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);
		Assert.True(plate.transform.Find("SideView").gameObject.activeSelf);
		Assert.False(plate.transform.Find("TopView").gameObject.activeSelf);
	}

	[Fact]
	public void TheCupsStepReopenedFromTheBakeStepHasAnEmptyPlateSeenFromAboveWhoseHolesTakeTheCupsAgainAndThenTheBakeStepOpens()
	{
		OpenRecipeStep("Cupcake", 3);
		MuffinPlate plate = (MuffinPlate)RecipeManager.Instance.BowlsInRecipe["MuffinPlate"];
		BoxCollider2D[] holes = plate.GetComponentsInChildren<BoxCollider2D>();
		// Tap Pink, fill holes 0 to 2 in order, then pick the basic oven, ending on the bake step.
		// The local function is run once to reach the bake step and once again after going back.
		void PlaceTheCups()
		{
			Vector2 pink = RecipeStepTests.Screen(AssemblingTests.TrayItem("Pink"));
			TestGame.Tap(pink.x, pink.y);
			TestGame.RunFrames(60);
			MuffinCupDraggableItem[] cups = Object.FindObjectOfType<MuffinCupDraggableItemManager>().GetComponentsInChildren<MuffinCupDraggableItem>();
			for (int i = 0; i < 3; i++)
			{
				RecipeStepTests.Drag(cups[i].transform.position, holes[i].transform.position);
			}
			TestGame.RunFrames(90);
			Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);
			MixtureTests.Tap(FREE_APPLIANCE_POSITION);
			TestGame.RunFrames(60);
			Assert.Equal("BAKE_STEP", RecipeStepTests.CurrentView);
		}
		PlaceTheCups();

		// Going back from the bake step resets the cups step: no added items, no cups on the
		// plate, every hole enabled and the top view shown.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.Equal("ADD_ONE_TO_MANY_ANCHORS_STEP", RecipeStepTests.CurrentView);
		Assert.Empty(RecipeManager.Instance.GetCurrentRecipeStep().AddedItems);
		Assert.Empty(plate.GetComponentsInChildren<MuffinCupDraggableItem>());
		Assert.All(holes, hole => Assert.True(hole.enabled));
		Assert.True(plate.transform.Find("TopView").gameObject.activeSelf);
		Assert.False(plate.transform.Find("SideView").gameObject.activeSelf);

		PlaceTheCups();
		// The second placing leaves exactly three cups on the plate, so none from the first round
		// remain.
		Assert.Equal(3, plate.GetComponentsInChildren<MuffinCupDraggableItem>().Length);
		Assert.True(plate.transform.Find("SideView").gameObject.activeSelf);
	}

	[Fact]
	public void TheKnifesSlicingSoundPlaysWhileItIsDraggedAndStopsOnceItStandsStillOrIsLetGo()
	{
		// A bare knife built in the test with no recipe, 100 by 100, activated only after its
		// touchable and sound are set.
		GameObject knifeObject = TestGame.Box("RegularKnife", Vector3.zero, new Vector3(100, 100, 1));
		LunchboxRegularKnife knife = knifeObject.AddComponent<LunchboxRegularKnife>();
		knife.m_SubjectsList.Add(knifeObject.AddComponent<BakingTouchableObject>());
		TestGame.Set(knife, "m_SlicingSFX", Resources.Load<AudioClip>("SFX/Slicing"));
		knifeObject.SetActive(true);
		TestGame.RunFrames(1);

		MixtureTests.Touch(Vector3.zero, TouchPhase.Began);
		// The moved touch drags the knife to x 50 in one frame and starts the looping slicing
		// sound.
		MixtureTests.Touch(new Vector3(50, 0, 0), TouchPhase.Moved);
		TestGame.RunFrames(1);
		Assert.Equal(new Vector3(50, 0, 0), knife.transform.position);
		Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("KnifeSlicing"));
		// One frame with no movement stops the loop; moving again restarts it.
		TestGame.RunFrames(1);
		Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("KnifeSlicing"));

		MixtureTests.Touch(new Vector3(100, 0, 0), TouchPhase.Moved);
		TestGame.RunFrames(1);
		Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("KnifeSlicing"));
		// The release stops the sound at once, before any frame runs.
		MixtureTests.Touch(new Vector3(100, 0, 0), TouchPhase.Ended);
		Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("KnifeSlicing"));
	}

	[Fact]
	public void TheKitchenToolsBoughtUnlockTheImprovedOvenWhoseFanSpinsAsItBakesFaster()
	{
		((HashSet<string>)typeof(InAppStore).GetField("m_PurchasedProducts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InAppStore.Instance)).Add("UnlockAllKitchenTools");
		OpenRecipeStep("Cupcake", 4);
		// The paid button now shows no lock, and tapping its slot opens the bake step with the
		// improved oven.
		Assert.False(Object.FindObjectOfType<ApplianceLockableButton>().transform.Find("Lock").gameObject.activeSelf);
		MixtureTests.Tap(PAID_APPLIANCE_POSITION);
		TestGame.RunFrames(30);
		LunchboxImprovedOven oven = Assert.IsType<LunchboxImprovedOven>(Object.FindObjectOfType<BakeStepView>().SelectedOven);
		Transform fan = oven.transform.Find("Fan");

		// The improved oven bakes 0.45 a second: OK from 0.6.
		MixtureTests.Touch(APPLIANCE_BUTTON_POSITION, TouchPhase.Began);
		// With a rate of 0.45 a second, 42 frames reach the OK point of 0.6 while the button is
		// still held, and the fan has turned away from its starting rotation.
		TestGame.RunFrames(42);
		Assert.Equal(PushButtonApplianceTool.eState.OK, StateOf(oven));
		Assert.NotEqual(Quaternion.identity, fan.rotation);
	}

	[Fact]
	public void TheCupcakeGoesFromItsEmptyPlateToItsIcingThenItsSprinklesAndBackOnResetAndItsBowlLetsGoOfItsEgg()
	{
		// The cupcake is built inactive and its icing, sprinkles and sprites are set before it is
		// switched on; at that point all of them are off.
		GameObject cupcakeObject = new GameObject("Cupcake");
		cupcakeObject.SetActive(false);
		Cupcake cupcake = cupcakeObject.AddComponent<Cupcake>();
		IcingCanvas icing = RecipeStepTests.Anchor("Icing", Vector3.zero, cupcakeObject.transform).gameObject.AddComponent<IcingCanvas>();
		icing.m_Renderer = icing.gameObject.AddComponent<MeshRenderer>();
		SprinklesCanvas sprinkles = RecipeStepTests.Anchor("Sprinkles", Vector3.zero, cupcakeObject.transform).gameObject.AddComponent<SprinklesCanvas>();
		sprinkles.m_Renderer = sprinkles.gameObject.AddComponent<MeshRenderer>();
		GameObject sprites = RecipeStepTests.Anchor("Sprites", Vector3.zero, cupcakeObject.transform).gameObject;
		TestGame.Set(cupcake, "m_Icing", icing);
		TestGame.Set(cupcake, "m_Sprinkles", sprinkles);
		TestGame.Set(cupcake, "m_CupcakeSprites", sprites);
		cupcakeObject.SetActive(true);
		Assert.False(icing.IsEnabled || icing.m_Renderer.enabled || sprinkles.m_Renderer.enabled || sprites.activeSelf);

		// The first update shows the icing and sprites; after two more the sprinkles are shown
		// too, and Reset turns everything off again.
		cupcake.UpdateState();
		Assert.True(icing.IsEnabled && icing.m_Renderer.enabled && sprites.activeSelf);
		Assert.False(sprinkles.m_Renderer.enabled);
		cupcake.UpdateState();
		cupcake.UpdateState();
		Assert.True(sprinkles.m_Renderer.enabled && icing.m_Renderer.enabled);
		cupcake.Reset();
		Assert.False(icing.IsEnabled || icing.m_Renderer.enabled || sprinkles.m_Renderer.enabled || sprites.activeSelf);

		GameObject bowlObject = new GameObject("MixingBowl");
		bowlObject.SetActive(false);
		CupcakeBowl bowl = bowlObject.AddComponent<CupcakeBowl>();
		GameObject egg = RecipeStepTests.Anchor("Egg", Vector3.zero, bowlObject.transform).gameObject;
		TestGame.Set(bowl, "m_Ingredients", egg);
		bowlObject.SetActive(true);
		// CupcakeBowl's UpdateState shows its ingredients at 2 and hides them at 0.
		bowl.UpdateState(2);
		Assert.True(egg.activeSelf);
		bowl.UpdateState(0);
		Assert.False(egg.activeSelf);
	}
}
