/*
 * Drives the recipe flow through touches and counted frames to check how bowls mix their content.
 * It covers pouring into the soup's blender jug and tilting it, blending with the automatic or the
 * manual blender, stirring a mixture's layers, stacking toppings and batter layers, and dropping
 * food colouring. The constructor resets the test game, registers the step scenes and prefabs the
 * soup and cupcake recipes load, and launches the flow at the main menu. Most tests then start a
 * recipe through chained helpers: PourTheVegetables opens the vegetable step and drags both
 * ingredients in, and OpenBlendStep goes on from there through the boil and the appliance menu.
 * Touches are aimed at world positions and turned into screen points before they reach the test
 * game.
 */
using System.Collections.Generic;
using System.Linq;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// What mixes a bowl's content: the soup's blender jug, a mixture of liquids and solids that tilts to pour out; the
/// blend step with the automatic and the manual blender; the cupcake's food colouring step with its colour tray; and
/// the ingredient layers of the soup's toppings and of the cupcake's batter. Each step's scene is built as the editor
/// saved it and the recipe's items stand in as their prefabs.
/// </summary>
public class MixtureTests
{
	/// <summary>
	/// The blend step's base anchor puts the blender here, and the button, the crank and the
	/// touches aimed at them are offset from it, so the blend button is pressed at (250, -100, 0).
	/// </summary>
	private static readonly Vector3 BLENDER_BASE_POSITION = new Vector3(0, -100, 0);
	private static readonly Vector3 BLENDER_BUTTON_OFFSET = new Vector3(250, 0, 0);
	/// <summary>
	/// Shared by the prefab's crank and by TurnCrank, whose centre is BLENDER_BASE_POSITION plus
	/// this, i.e. (250, -100, 0).
	/// </summary>
	private static readonly Vector3 CRANK_OFFSET = new Vector3(250, 0, 0);
	private static readonly Vector3 JUG_HANDLE_OFFSET = new Vector3(150, 0, 0);
	private static readonly Vector3 TRAY_POSITION = new Vector3(-300, -300, 0);
	/// <summary>
	/// Distance of the crank's handle from the crank's centre; TurnCrank moves the finger on a
	/// circle of this radius.
	/// </summary>
	private const float CRANK_RADIUS = 60f;
	/// <summary>
	/// Frames of blending needed for a full blend; tests split it, e.g. 60 then 80, to show that
	/// progress carries over a release.
	/// </summary>
	private const int FRAMES_TO_BLEND = 140;

	public MixtureTests()
	{
		// Resets the shared game state first, so scenes and prefabs registered by an earlier test
		// don't carry over.
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		// Each view's scene is registered by name with a builder that the flow uses when it opens
		// that view; the empty, add ingredients and boiling steps reuse other test classes'
		// builders.
		TestGame.BuildViewScene("EmptyStep", RecipeStepTests.BuildEmptyStepScene);
		TestGame.BuildViewScene("AddIngredientsStep", RecipeStepTests.BuildAddIngredientsStepScene);
		TestGame.BuildViewScene("BlendStep", BuildBlendStepScene);
		TestGame.BuildViewScene("CustomFoodColoringStep", BuildFoodColoringStepScene);
		TestGame.BuildViewScene("BoilingStep", () => ApplianceTests.BuildStepScene<BoilingStepView>());
		// Recipe bowls are looked up by these Bowl/ paths; the toppings test registers a different
		// jug under the same path after this constructor has run.
		Resources.AddPrefab("Bowl/Blender", BlenderJugPrefab());
		Resources.AddPrefab("Bowl/SoupBowl", SoupBowlPrefab());
		Resources.AddPrefab("Bowl/MixingBowl", MixingBowlPrefab());
		// Plain ingredients for both recipes: tomato and water for the soup's vegetables, crouton
		// and cheese for its toppings, flour and milk for the cupcake's batter.
		foreach (string ingredient in new[] { "Tomato", "Water", "Crouton", "Cheese", "Flour", "Milk" })
		{
			Resources.AddPrefab("Ingredient/" + ingredient, RecipeStepTests.IngredientPrefab(ingredient));
		}
		// What shows inside a bowl for an ingredient: tomatoes become pieces in the jug, the
		// soup's toppings sit under an IngredientLayer/Soup path, and flour and milk become
		// stacked batter layers.
		Resources.AddPrefab("SpecialIngredient/Tomato", PiecePrefab<SpecialIngredient>("TomatoPiece"));
		Resources.AddPrefab("SpecialIngredient/IngredientLayer/Soup/Crouton", PiecePrefab<SpecialIngredient>("CroutonTopping"));
		Resources.AddPrefab("SpecialIngredient/IngredientLayer/Soup/Cheese", PiecePrefab<SpecialIngredient>("CheeseTopping"));
		Resources.AddPrefab("SpecialIngredient/Flour", BatterLayerPrefab("FlourLayer"));
		Resources.AddPrefab("SpecialIngredient/Milk", BatterLayerPrefab("MilkLayer"));
		Resources.AddPrefab("AutomaticBlender", AutomaticBlenderPrefab());
		Resources.AddPrefab("ManualBlender", ManualBlenderPrefab());
		Resources.AddPrefab("Tray/ColorTray", ColorTrayPrefab());
		Resources.AddPrefab("Boiler", ApplianceTests.BoilerPrefab());
		Resources.AddPrefab("FoodColoring", DropperPrefab());
		// Inactive like the other prefabs here, so its copies stay off until something enables
		// them.
		GameObject checkmark = new GameObject("Checkmark");
		checkmark.SetActive(false);
		checkmark.AddComponent<Checkmark>();
		Resources.AddPrefab("Checkmark/Checkmark", checkmark);
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
		// Launched only once every scene and prefab is in place; the two frames give the flow time
		// to settle on MAIN_MENU before a test starts.
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
	}

	#region Scenes and prefabs
	/// <summary>
	/// Delegates to RecipeStepTests so both test classes lay out anchors the same way, passing
	/// name, position and parent through.
	/// </summary>
	private static Transform Anchor(string name, Vector3 position, Transform parent)
	{
		return RecipeStepTests.Anchor(name, position, parent);
	}

	/// <summary>
	/// Sprite anchored at the parent's position; the MeshRenderer gives it a Renderer, which tests
	/// read for its material colour and enabled state.
	/// </summary>
	private static LandanoSprite Sprite(string name, Transform parent)
	{
		LandanoSprite sprite = Anchor(name, parent.position, parent).gameObject.AddComponent<LandanoSprite>();
		sprite.gameObject.AddComponent<MeshRenderer>();
		return sprite;
	}

	/// <summary>
	/// Edge collider with a single segment from top to bottom, in the collider's local coordinates;
	/// the jug's two walls are built with it.
	/// </summary>
	private static EdgeCollider2D Wall(string name, Transform parent, Vector2 top, Vector2 bottom)
	{
		EdgeCollider2D wall = Anchor(name, parent.position, parent).gameObject.AddComponent<EdgeCollider2D>();
		wall.points = new[] { top, bottom };
		return wall;
	}

	/// <summary>
	/// Box the player can touch but not drag: m_IsDraggable is forced to false, so touches tap or
	/// hold it in place.
	/// </summary>
	private static BakingTouchableObject Touchable(string name, Vector3 position, Vector3 size, Transform parent)
	{
		GameObject touchable = TestGame.Box(name, position, size, parent);
		touchable.SetActive(true);
		BakingTouchableObject touchableObject = touchable.AddComponent<BakingTouchableObject>();
		TestGame.Set(touchableObject, "m_IsDraggable", false);
		return touchableObject;
	}

	/// <summary>
	/// The blend step: the blender's base comes to its anchor, the jug to the scene setup's anchor on the left.
	/// </summary>
	private static void BuildBlendStepScene()
	{
		// Built inactive and switched on only at the end, so the components' Awake and OnEnable
		// run with every field already set, as Unity defers them on an inactive object.
		GameObject root = new GameObject("BlendStepView");
		root.SetActive(false);
		BlendStepView view = root.AddComponent<BlendStepView>();
		view.m_NextButton = RecipeStepTests.NextButton(root.transform);
		TestGame.Set(view, "m_BlenderBaseAnchor", Anchor("BaseAnchor", BLENDER_BASE_POSITION, root.transform));
		BlendSceneSetup setup = Anchor("SceneSetup", Vector3.zero, root.transform).gameObject.AddComponent<BlendSceneSetup>();
		// The jug waits 300 left of centre while the blender base comes in at
		// BLENDER_BASE_POSITION.
		TestGame.Set(setup, "m_BowlAnchor", Anchor("JugAnchor", new Vector3(-300, 0, 0), root.transform));
		view.m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}

	private static void BuildFoodColoringStepScene()
	{
		GameObject root = new GameObject("FoodColoringStepView");
		root.SetActive(false);
		CustomFoodColoringStepView view = root.AddComponent<CustomFoodColoringStepView>();
		view.m_NextButton = RecipeStepTests.NextButton(root.transform);
		view.m_BowlAnchor = Anchor("BowlAnchor", RecipeStepTests.BOWL_POSITION, root.transform);
		root.SetActive(true);
	}

	/// <summary>
	/// The soup's blender jug (the bowl of the soup step before): its content is a mixture of liquid and solid between
	/// two walls 200 high that slant outwards, where the vegetables' pieces show, and the blended soup is a layer that
	/// the blend reveals; held by its handle, it tilts to pour in clips of two seconds.
	/// </summary>
	internal static GameObject BlenderJugPrefab()
	{
		// Starts from the shared bowl and adds the mixture under a Content child; the blend tests
		// find the swirl by the path Content/Swirl.
		GameObject jug = RecipeStepTests.BowlPrefab();
		Transform content = Anchor("Content", Vector3.zero, jug.transform);
		BlenderBowlContent mixture = content.gameObject.AddComponent<BlenderBowlContent>();
		// Both walls hang from Rotation, so tilting it while pouring turns the walls with it.
		mixture.m_RotationComponent = Anchor("Rotation", Vector3.zero, content);
		// The left wall runs from (-100, 100) down to (-60, -100) and the right from (60, -100) up
		// to (100, 100), so the inside is 120 wide at the floor and 200 at the top; the first test
		// takes the floor as 100 below the wall's origin.
		mixture.m_RefPath = Wall("Wall", mixture.m_RotationComponent, new Vector2(-100, 100), new Vector2(-60, -100));
		mixture.m_FacingPath = Wall("FacingWall", mixture.m_RotationComponent, new Vector2(60, -100), new Vector2(100, 100));
		mixture.m_LiquidTopObject = Anchor("LiquidTop", Vector3.zero, content).gameObject;
		mixture.m_LiquidTopAsset = Sprite("LiquidSurface", content);
		mixture.m_LiquidAsset = Sprite("Liquid", content);
		TestGame.Set(mixture, "m_SolidTopObject", Anchor("SolidTop", Vector3.zero, content).gameObject);
		TestGame.Set(mixture, "m_SolidAsset", Sprite("Solid", content));
		Transform solidSurface = Anchor("SolidSurfaceContainer", Vector3.zero, content);
		TestGame.Set(mixture, "m_SolidTopAssetContainer", solidSurface.gameObject);
		TestGame.Set(mixture, "m_SolidTopAsset", Sprite("SolidSurface", solidSurface));
		mixture.m_PouringAnimation = content.gameObject.AddComponent<Animation>();
		// Both pour clips last two seconds; the pour test's expected ratio divides by this length.
		mixture.m_PouringAnimation.AddClip(new AnimationClip { name = "PourIn", length = 2f }, "PourIn");
		mixture.m_PouringAnimation.AddClip(new AnimationClip { name = "PourOut", length = 2f }, "PourOut");
		mixture.m_PouringInAnimation = "PourIn";
		mixture.m_PouringOutAnimation = "PourOut";
		// The handle sits 150 right of the jug, 60 by 100; holding it drives PouringTilt through
		// this touchable.
		BakingTouchableObject handle = Touchable("Handle", JUG_HANDLE_OFFSET, new Vector3(60, 100, 1), jug.transform);
		mixture.m_PouringTilt = handle.gameObject.AddComponent<PouringTilt>();
		mixture.m_PouringTilt.m_TouchableObject = handle;

		// The controller is given the jug's mixture, the blended-soup layer and the swirl
		// animation, and is then set as the bowl's content controller in place of a plain one.
		BlenderContentController controller = jug.AddComponent<BlenderContentController>();
		// Its sprite is what the blend tests watch: disabled before the blend, enabled at full
		// alpha once the soup is blended.
		BlenderLayer blendedSoup = Anchor("BlendedSoup", Vector3.zero, content).gameObject.AddComponent<BlenderLayer>();
		blendedSoup.m_LayerSprites.Add(Sprite("Soup", blendedSoup.transform));
		Animation swirl = Anchor("Swirl", Vector3.zero, content).gameObject.AddComponent<Animation>();
		swirl.AddClip(new AnimationClip { name = "Blend", length = 1f }, "Blend");
		TestGame.Set(controller, "m_BowlContents", new List<BowlContent> { mixture });
		TestGame.Set(controller, "m_BlenderLayers", new List<BlenderLayer> { blendedSoup });
		TestGame.Set(controller, "m_BlenderAnimation", swirl);
		TestGame.Set(controller, "m_BlendingAnimationName", "Blend");
		TestGame.Set(jug.GetComponent<Bowl>(), "m_BowlContentController", controller);
		return jug;
	}

	/// <summary>
	/// The bowl the soup is served in: its toppings are laid on their anchor.
	/// </summary>
	private static GameObject SoupBowlPrefab()
	{
		GameObject soupBowl = RecipeStepTests.BowlPrefab();
		soupBowl.name = "SoupBowl";
		SoupContentController controller = soupBowl.AddComponent<SoupContentController>();
		// Toppings anchor 50 below the bowl's centre; the toppings test expects its children at
		// local z 0, -0.1 and -0.2.
		controller.m_SpecialIngredientAnchorPoint = Anchor("Toppings", new Vector3(0, -50, 0), soupBowl.transform);
		TestGame.Set(soupBowl.GetComponent<Bowl>(), "m_BowlContentController", controller);
		return soupBowl;
	}

	/// <summary>
	/// The cupcake's mixing bowl: its batter is a volume that takes the content's tint, and its ingredients are stacked
	/// as layers from 80 below its centre up to 10 above it.
	/// </summary>
	private static GameObject MixingBowlPrefab()
	{
		GameObject mixingBowl = RecipeStepTests.BowlPrefab();
		mixingBowl.name = "MixingBowl";
		Volume volume = Anchor("Batter", Vector3.zero, mixingBowl.transform).gameObject.AddComponent<Volume>();
		volume.m_Volume = Sprite("BatterSprite", volume.transform).transform;
		volume.m_Empty = Anchor("Empty", Vector3.zero, volume.transform);
		volume.m_Full = Anchor("Full", Vector3.zero, volume.transform);
		// The batter content holds this volume; the food colouring test reads the volume sprite's
		// material colour as the batter's tint.
		BowlContent batter = volume.gameObject.AddComponent<BowlContent>();
		TestGame.Set(batter, "m_Volume", volume);
		BowlContentController controller = mixingBowl.AddComponent<BowlContentController>();
		TestGame.Set(controller, "m_BowlContents", new List<BowlContent> { batter });
		TestGame.Set(mixingBowl.GetComponent<Bowl>(), "m_BowlContentController", controller);

		// Bottom and Top become the layer controller's first two children, which is why the
		// stacking test starts reading layers at child index 2.
		IngredientLayerController layers = Anchor("Layers", Vector3.zero, mixingBowl.transform).gameObject.AddComponent<IngredientLayerController>();
		TestGame.Set(layers, "m_MinLayer", Anchor("Bottom", new Vector3(0, -80, 0), layers.transform));
		TestGame.Set(layers, "m_MaxLayer", Anchor("Top", new Vector3(0, 10, 0), layers.transform));
		CupcakeLayerController layerController = mixingBowl.AddComponent<CupcakeLayerController>();
		TestGame.Set(layerController, "m_BowlContentController", controller);
		TestGame.Set(layerController, "m_IngredientLayerController", layers);
		return mixingBowl;
	}

	/// <summary>
	/// Inactive root with a T component and one child sprite, which is its first child;
	/// BatterLayerPrefab relies on that to find the layer's content.
	/// </summary>
	private static GameObject PiecePrefab<T>(string name) where T : SpecialIngredient
	{
		GameObject piece = new GameObject(name);
		piece.SetActive(false);
		piece.AddComponent<T>();
		Sprite("Sprite", piece.transform);
		return piece;
	}

	/// <summary>
	/// A layer of batter 40 high.
	/// </summary>
	private static GameObject BatterLayerPrefab(string name)
	{
		GameObject layer = PiecePrefab<IngredientLayer>(name);
		// This 40 height gives the stacking test its spacing: the first layer's centre 20 above
		// the bottom and each next one 32 higher.
		layer.AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
		TestGame.Set(layer.GetComponent<IngredientLayer>(), "m_Content", layer.transform.GetChild(0).gameObject);
		return layer;
	}

	/// <summary>
	/// A blender base: the jug sits 100 above it and its lid 250 above it; a failed blend plays its one-second
	/// explosion.
	/// </summary>
	private static GameObject BlenderBasePrefab<T>(string name) where T : BlenderBase
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		T blender = root.AddComponent<T>();
		// Jug mounted 100 above the base and the lid's anchor 250 above it; the burst test expects
		// the lid to end above this cap anchor.
		blender.m_BlenderAnchor = Anchor("JugAnchor", new Vector3(0, 100, 0), root.transform);
		blender.m_CapAnchor = Anchor("CapAnchor", new Vector3(0, 250, 0), root.transform);
		blender.m_BlenderCap = Anchor("Lid", Vector3.zero, root.transform).gameObject;
		blender.m_BlenderCap.AddComponent<MeshRenderer>();
		blender.m_ExplosionAnimation = Anchor("Explosion", Vector3.zero, root.transform).gameObject.AddComponent<Animation>();
		blender.m_ExplosionAnimation.AddClip(new AnimationClip { name = "explosion", length = 1f }, "explosion");
		// Explosion kept off until a blend fails; the burst test checks that it is off again
		// afterwards.
		blender.m_ExplosionAnimation.gameObject.SetActive(false);
		return root;
	}

	private static GameObject AutomaticBlenderPrefab()
	{
		GameObject root = BlenderBasePrefab<AutomaticBlender>("AutomaticBlender");
		AutomaticBlender blender = root.GetComponent<AutomaticBlender>();
		// Blend button, 100 square, 250 right of the base; HoldBlendButton presses its centre.
		GameObject button = TestGame.Box("BlendButton", BLENDER_BUTTON_OFFSET, new Vector3(100, 100, 1), root.transform);
		button.SetActive(true);
		blender.m_BlendingButton = button.AddComponent<UIButton>();
		blender.m_SubjectsList.Add(blender.m_BlendingButton);
		return root;
	}

	/// <summary>
	/// A blender whose crank, 250 right of it, turns clockwise to blend; its handle is 60 above the crank's centre.
	/// </summary>
	private static GameObject ManualBlenderPrefab()
	{
		GameObject root = BlenderBasePrefab<ManualBlender>("ManualBlender");
		ManualBlender blender = root.GetComponent<ManualBlender>();
		CrankingBehaviour crank = Anchor("Crank", CRANK_OFFSET, root.transform).gameObject.AddComponent<CrankingBehaviour>();
		// Handle 40 square at the top of the crank's circle, which is the 90 degree position in
		// TurnCrank's terms.
		crank.m_Handle = Touchable("Handle", CRANK_OFFSET + new Vector3(0, CRANK_RADIUS, 0), new Vector3(40, 40, 1), crank.transform);
		blender.m_CrankingBehaviour = crank;
		blender.m_SubjectsList.Add(crank);
		return root;
	}

	/// <summary>
	/// The colour tray: a list of tappable containers laid out from its scroll list's origin.
	/// </summary>
	internal static GameObject ColorTrayPrefab()
	{
		GameObject root = new GameObject("ColorTray");
		root.SetActive(false);
		BakingTrayController tray = root.AddComponent<BakingTrayController>();
		tray.m_UIPanel = root.AddComponent<UIPanel>();
		BakingTrayDataController data = Anchor("Data", Vector3.zero, root.transform).gameObject.AddComponent<BakingTrayDataController>();
		// Scroll list and container template both start at TRAY_POSITION, (-300, -300, 0);
		// TapColor later reads the containers from this scroll item controller.
		data.m_ScrollItemController = Anchor("Scroll", TRAY_POSITION, data.transform).gameObject.AddComponent<ScrollItemController>();
		GameObject container = TestGame.Box("Container", TRAY_POSITION, new Vector3(100, 100, 1), root.transform);
		TestGame.Set(data.m_ScrollItemController, "m_ItemContainerTemplate", container.AddComponent<DraggableItemContainer>());
		TestGame.Set(tray, "m_TrayDataController", data);
		tray.m_SubjectsList.Add(data.m_ScrollItemController);
		return root;
	}

	/// <summary>
	/// The food colouring dropper, painted in the colour picked: each squeeze drops for half a second.
	/// </summary>
	private static GameObject DropperPrefab()
	{
		GameObject root = new GameObject("FoodColoring");
		root.SetActive(false);
		CustomFoodColoringIngredientObject dropper = root.AddComponent<CustomFoodColoringIngredientObject>();
		Sprite("Cap", root.transform);
		dropper.m_Drop = Sprite("Drop", root.transform).transform;
		dropper.m_SplashParticle = Anchor("Splash", Vector3.zero, root.transform).gameObject.AddComponent<ParticleSystem>();
		// 80 square touchable at the dropper's origin; SqueezeDropper taps its position.
		dropper.m_TouchableObject = Touchable("Touchable", Vector3.zero, new Vector3(80, 80, 1), root.transform);
		dropper.m_SubjectsList.Add(dropper.m_TouchableObject);
		Animation splash = root.AddComponent<Animation>();
		// Half-second splash clip, found by the name stored in m_SplashAnimationName.
		splash.AddClip(new AnimationClip { name = "Splash", length = 0.5f }, "Splash");
		TestGame.Set(dropper, "m_SplashAnimation", splash);
		TestGame.Set(dropper, "m_SplashAnimationName", "Splash");
		return root;
	}
	#endregion

	#region Helpers
	private static Bowl RecipeBowl(string id)
	{
		// Casts the recipe's entry for the id to Bowl, giving tests access to its content
		// controller and ingredients.
		return (Bowl)RecipeManager.Instance.BowlsInRecipe[id];
	}

	/// <summary>
	/// Compares red, green and blue to three decimal places and ignores alpha, so a colour read
	/// from a material can match one computed in floats.
	/// </summary>
	private static void AssertColor(Color expected, Color actual)
	{
		Assert.Equal(expected.r, actual.r, 3);
		Assert.Equal(expected.g, actual.g, 3);
		Assert.Equal(expected.b, actual.b, 3);
	}

	internal static void Touch(Vector3 world, TouchPhase phase)
	{
		// Converts the world point with RecipeStepTests.Screen before sending it, so tests aim at
		// objects by their positions.
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Touch(screen.x, screen.y, phase);
	}

	internal static void Tap(Vector3 world)
	{
		// Began and Ended at the same point with no frames run between them.
		Touch(world, TouchPhase.Began);
		Touch(world, TouchPhase.Ended);
	}

	/// <summary>
	/// The share left showing of each of the jug's vegetable pieces.
	/// </summary>
	private static List<float> PiecesShowing()
	{
		List<float> showing = new List<float>();
		foreach (SpecialIngredient piece in RecipeBowl("Blender").BowlContentController.SpecialIngredients["Tomato"])
		{
			// Alpha of each piece's sprite: 1 while the piece shows fully, 0 once the blend has
			// faded it out.
			showing.Add(piece.GetComponentInChildren<LandanoSprite>().color.a);
		}
		return showing;
	}

	private static LandanoSprite BlendedSoup
	{
		// First sprite of the jug's blender layer, the blended soup.
		get { return RecipeBowl("Blender").GetComponentInChildren<BlenderLayer>().m_LayerSprites[0]; }
	}

	/// <summary>
	/// Drags the step's two ingredients from their anchors into its bowl.
	/// </summary>
	private static void DragBothIngredientsIn()
	{
		// The tomato and water anchors are also where the toppings and batter steps lay out their
		// two items, so the same drags serve all three steps; each drop lands 50 above the bowl
		// and gets 60 frames to be taken in.
		foreach (Vector3 ingredient in new[] { RecipeStepTests.TOMATO_POSITION, RecipeStepTests.WATER_POSITION })
		{
			RecipeStepTests.Drag(ingredient, RecipeStepTests.BOWL_POSITION + new Vector3(0, 50, 0));
			TestGame.RunFrames(60);
		}
	}

	/// <summary>
	/// Starts the soup and pours its three tomatoes and two measures of water into the blender jug.
	/// </summary>
	private static void PourTheVegetables()
	{
		RecipeStepTests.OpenVegetablesStep();
		DragBothIngredientsIn();
	}

	/// <summary>
	/// Starts the cupcake and pours its two measures of flour and its milk into the mixing bowl.
	/// </summary>
	private static void PourTheBatter()
	{
		RecipeManager.Instance.LoadRecipe("Cupcake");
		TestGame.RunFrames(30);
		DragBothIngredientsIn();
	}

	/// <summary>
	/// Goes on from the vegetables past the boil to the blend step and picks the blender in the appliance menu; the jug
	/// is then mounted on the blender and its lid put on.
	/// </summary>
	private static BlenderBase OpenBlendStep(string blenderName)
	{
		PourTheVegetables();
		// Next ends the vegetable step; from the boil, the pause popup's NEXT_STEP moves on to the
		// appliance menu.
		RecipeStepTests.TapNext();
		TestGame.RunFrames(90);
		RecipeStepTests.NavigateFromPausePopup("NEXT_STEP");
		Assert.Equal("APPLIANCE_MENU", RecipeStepTests.CurrentView);
		// Closes the menu with the blender's name under SELECTED_APPLIANCE_KEY, which chooses the
		// prefab of that name for the blend step.
		FlowManager.Instance.TriggerAction("CLOSE", new Dictionary<string, object> { { ApplianceMenu.SELECTED_APPLIANCE_KEY, blenderName } });
		TestGame.RunFrames(90);
		Assert.Equal("BLEND_STEP", RecipeStepTests.CurrentView);
		// Returns the placed blender, so the burst test can check its lid and explosion.
		return Object.FindObjectOfType<BlenderBase>();
	}

	private static void HoldBlendButton(int frames)
	{
		// Presses at (250, -100, 0), keeps the touch down for the given frames, then lifts it at
		// the same point.
		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Began);
		TestGame.RunFrames(frames);
		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Ended);
	}

	/// <summary>
	/// Moves the finger on the crank's handle round its centre, from one angle to the other (degrees, from the right).
	/// </summary>
	private static void TurnCrank(float fromDegrees, float toDegrees)
	{
		Vector3 centre = BLENDER_BASE_POSITION + CRANK_OFFSET;
		// Six Moved touches evenly spaced in angle: from 90 to 30 they fall at 80, 70, 60, 50, 40
		// and 30 degrees, turning clockwise, while a rising range turns anticlockwise. No Began or
		// Ended is sent, so the finger must already be down.
		for (int step = 1; step <= 6; step++)
		{
			float angle = Mathf.Lerp(fromDegrees, toDegrees, step / 6f) * Mathf.Deg2Rad;
			Touch(centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * CRANK_RADIUS, TouchPhase.Moved);
		}
	}

	/// <summary>
	/// Taps the tray's container of the colour, where the tray has scrolled it.
	/// </summary>
	private static void TapColor(string color)
	{
		// Taps every container whose item id matches the colour, then runs 60 frames whether or
		// not one matched.
		foreach (GameObject container in Object.FindObjectOfType<BakingTrayController>().TrayDataController.m_ScrollItemController.ItemContainers)
		{
			if (container.GetComponent<ItemContainer>().m_ItemId == color)
			{
				Tap(container.transform.position);
			}
		}
		TestGame.RunFrames(60);
	}

	private static void SqueezeDropper()
	{
		// Taps the touchable of the FoodColoringIngredientObject found, then runs 30 frames.
		Tap(Object.FindObjectOfType<FoodColoringIngredientObject>().TouchableObject.transform.position);
		TestGame.RunFrames(30);
	}
	#endregion

	[Fact]
	public void IngredientsPouredIntoTheBlenderRaiseItsLiquidAndSolidLevelsByTheirQuantitiesAndMixTheirColours()
	{
		PourTheVegetables();

		BlenderBowlContent mixture = RecipeBowl("Blender").GetComponentInChildren<BlenderBowlContent>();
		// After both pours the jug's mixture ratio stands at one half.
		Assert.Equal(0.5f, mixture.CurrentMixtureRatio, 3);
		Transform wallBottom = mixture.m_RefPath.transform;
		// wallBottom is the wall's origin and the wall reaches 100 below it, so the liquid must
		// have risen above the jug's floor.
		Assert.True(mixture.m_LiquidTopObject.transform.position.y > wallBottom.position.y - 100);
		Transform solidTop = mixture.transform.Find("SolidTop");
		// The solid must lie at least 1 above the floor and no higher than the liquid's top.
		Assert.InRange(solidTop.position.y, wallBottom.position.y - 100 + 1, mixture.m_LiquidTopObject.transform.position.y);
		Color tomato = ColorExtensions.FromHex("D83A2A");
		Color water = ColorExtensions.FromHex("C8E0F0");
		// Expected liquid colour is the quantity-weighted mean: 300 parts tomato and 500 parts
		// water over 800, i.e. 0.375 tomato and 0.625 water.
		Color mixed = (tomato * 300 + water * 500) / 800;
		AssertColor(mixed, mixture.m_LiquidAsset.GetComponent<Renderer>().material.color);
		// Three tomatoes give three pieces in the jug.
		Assert.Equal(3, RecipeBowl("Blender").BowlContentController.SpecialIngredients["Tomato"].Count);
	}

	[Fact]
	public void HoldingTheJugsHandleTiltsItToPourItsContentOutAndLettingGoStopsThePour()
	{
		PourTheVegetables();
		BlenderBowlContent mixture = RecipeBowl("Blender").GetComponentInChildren<BlenderBowlContent>();
		Vector3 handle = mixture.m_PouringTilt.transform.position;
		// A tap on the handle while pouring is still disabled starts no pour.
		Tap(handle);
		Assert.False(mixture.IsPouring());

		// A bowl transfer lets the jug pour once it is over the other bowl.
		mixture.EnablePouring(true);
		Touch(handle, TouchPhase.Began);
		Assert.True(mixture.IsPouring());
		Assert.True(mixture.m_PouringAnimation.IsPlaying("PourIn"));
		// The stand-in plays no curves: the container is tilted as the pouring clip turns it.
		mixture.m_RotationComponent.localEulerAngles = new Vector3(0, 0, 80);
		TestGame.RunFrames(15);
		// Poured out at one share a second over the clip's length less the fill threshold.
		Assert.Equal(0.5f - 15 / 30f / (2f - 0.05f), mixture.CurrentMixtureRatio, 2);

		Touch(handle, TouchPhase.Ended);
		// Releasing plays the pour-out clip; with the container level again, the ratio must hold
		// over the next 30 frames.
		Assert.True(mixture.m_PouringAnimation.IsPlaying("PourOut"));
		mixture.m_RotationComponent.localEulerAngles = Vector3.zero;
		float left = mixture.CurrentMixtureRatio;
		TestGame.RunFrames(30);
		Assert.Equal(left, mixture.CurrentMixtureRatio);
		Assert.False(mixture.IsPouring());
	}

	[Fact]
	public void HoldingTheAutomaticBlendersButtonBlendsTheSoupUntilItIsUniformAndLettingGoThenEndsTheStep()
	{
		OpenBlendStep("AutomaticBlender");
		Animation swirl = RecipeBowl("Blender").transform.Find("Content/Swirl").GetComponent<Animation>();
		// Before blending, all three pieces show fully and the blended soup is hidden.
		Assert.Equal(new List<float> { 1f, 1f, 1f }, PiecesShowing());
		Assert.False(BlendedSoup.GetComponent<Renderer>().enabled);

		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Began);
		TestGame.RunFrames(10);
		// Swirl speed is sampled 10 frames in and must have grown by the end of the 140 held
		// frames.
		float speed = swirl["Blend"].speed;
		TestGame.RunFrames(FRAMES_TO_BLEND - 10);
		Assert.True(swirl["Blend"].speed > speed);
		// Every piece is faded out and the soup shown, yet the step waits until the button is
		// released.
		Assert.Equal(new List<float> { 0f, 0f, 0f }, PiecesShowing());
		Assert.True(BlendedSoup.GetComponent<Renderer>().enabled);
		Assert.Equal(1f, BlendedSoup.color.a);
		Assert.Equal("BLEND_STEP", RecipeStepTests.CurrentView);

		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Ended);
		TestGame.RunFrames(90);
		// Once released, the step ends and the toppings step opens in the add ingredients view.
		Assert.Equal("Toppings", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		Assert.Equal("ADD_INGREDIENTS_STEP", RecipeStepTests.CurrentView);
	}

	[Fact]
	public void LettingTheBlendersButtonGoEarlyLeavesTheSoupHalfBlendedAndTheStepOnUntilTheBlendIsHeldToItsEnd()
	{
		OpenBlendStep("AutomaticBlender");

		// Held 60 of the 140 frames; the pieces are left partly shown, inside 0.4 to 0.7, a range
		// that holds 1 − 60/140 ≈ 0.57.
		HoldBlendButton(60);
		TestGame.RunFrames(30);
		foreach (float showing in PiecesShowing())
		{
			Assert.InRange(showing, 0.4f, 0.7f);
		}
		Assert.Equal("BLEND_STEP", RecipeStepTests.CurrentView);

		// Holding the remaining 80 frames completes the blend, so the blend is kept across the
		// release.
		HoldBlendButton(FRAMES_TO_BLEND - 60);
		TestGame.RunFrames(90);
		Assert.Equal("Toppings", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void HeldPastItsTimeOutTheBlenderBurstsAndTheSoupIsPutBackUnblendedForAnotherTry()
	{
		BlenderBase blender = OpenBlendStep("AutomaticBlender");

		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Began);
		// 250 frames is well past the 140 a blend needs; the explosion must be playing and the lid
		// thrown above its cap anchor.
		TestGame.RunFrames(250);
		Assert.True(blender.m_ExplosionAnimation.IsPlaying("explosion"));
		Assert.True(blender.m_BlenderCap.transform.position.y > blender.m_CapAnchor.position.y);
		Touch(BLENDER_BASE_POSITION + BLENDER_BUTTON_OFFSET, TouchPhase.Ended);

		// 150 frames on, the explosion is off, the pieces are back at full alpha and the soup is
		// hidden, still on the blend step.
		TestGame.RunFrames(150);
		Assert.False(blender.m_ExplosionAnimation.gameObject.activeSelf);
		Assert.Equal(new List<float> { 1f, 1f, 1f }, PiecesShowing());
		Assert.False(BlendedSoup.GetComponent<Renderer>().enabled);
		Assert.Equal("BLEND_STEP", RecipeStepTests.CurrentView);

		// A full hold afterwards still completes the step, so the burst leaves the soup ready for
		// another try.
		HoldBlendButton(FRAMES_TO_BLEND);
		TestGame.RunFrames(90);
		Assert.Equal("Toppings", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void TurningTheManualBlendersCrankItsWayBlendsTurningItBackStopsAndLettingGoOnceBlendedEndsTheStep()
	{
		OpenBlendStep("ManualBlender");
		// The handle's start at the top of the crank's circle: (250, -100 + 60, 0) = (250, -40,
		// 0).
		Vector3 handle = BLENDER_BASE_POSITION + CRANK_OFFSET + new Vector3(0, CRANK_RADIUS, 0);

		Touch(handle, TouchPhase.Began);
		// Clockwise from 90 to 30 degrees, then 60 frames with the finger still.
		TurnCrank(90, 30);
		TestGame.RunFrames(60);
		// Turning back anticlockwise from 30 to 60 must freeze the blend: the shares stay the same
		// over the next 30 frames.
		TurnCrank(30, 60);
		List<float> halfBlended = PiecesShowing();
		Assert.InRange(halfBlended[0], 0.4f, 0.7f);
		TestGame.RunFrames(30);
		Assert.Equal(halfBlended, PiecesShowing());

		// Clockwise again through 90 degrees, then the 80 frames left of the 140; the step still
		// ends only once the finger lifts.
		TurnCrank(60, -30);
		TestGame.RunFrames(FRAMES_TO_BLEND - 60);
		Assert.Equal(new List<float> { 0f, 0f, 0f }, PiecesShowing());
		Assert.Equal("BLEND_STEP", RecipeStepTests.CurrentView);
		Touch(handle, TouchPhase.Ended);
		TestGame.RunFrames(90);
		Assert.Equal("Toppings", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void HoldingTheMixerInAMixtureStirsItsLayersUntilTheyTakeTheContentsTintAndTheyKeepSwirlingAWhileOnceLetGo()
	{
		// Mixture and mixer are built by hand and stay inactive until both are wired, then are
		// enabled together.
		Transform mixtureRoot = Anchor("Mixture", Vector3.zero, null);
		mixtureRoot.gameObject.SetActive(false);
		CustomScalableMixture mixture = mixtureRoot.gameObject.AddComponent<CustomScalableMixture>();
		Volume volume = mixtureRoot.gameObject.AddComponent<Volume>();
		volume.m_Volume = Anchor("Volume", Vector3.zero, mixtureRoot);
		TestGame.Set(mixture, "m_Volume", volume);
		mixture.m_VortexContainer = Anchor("Vortex", Vector3.zero, mixtureRoot);
		// The vortex is stretched to twice its width; stirring must leave this scale as it was.
		mixture.m_VortexContainer.localScale = new Vector3(2, 1, 1);
		List<MixtureLayer> layers = new List<MixtureLayer>();
		foreach (string ingredient in new[] { "Tomato", "Water" })
		{
			MixtureLayer layer = Sprite(ingredient, mixture.m_VortexContainer).gameObject.AddComponent<MixtureLayer>();
			layer.m_ID = ingredient;
			layers.Add(layer);
		}
		Transform mixerRoot = Anchor("Mixer", new Vector3(40, 0, 0), null);
		mixerRoot.gameObject.SetActive(false);
		CustomAutomaticMixingTool mixer = mixerRoot.gameObject.AddComponent<CustomAutomaticMixingTool>();
		mixer.m_MixerAnimation = mixerRoot.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "MixerStart", "MixerLoop", "MixerStop" })
		{
			mixer.m_MixerAnimation.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
		}
		mixer.m_TouchableObject = Touchable("Touchable", mixerRoot.position, new Vector3(40, 40, 1), mixerRoot);
		mixer.m_Mixture = mixture;
		mixer.m_MixtureVolume = volume;
		mixtureRoot.gameObject.SetActive(true);
		mixerRoot.gameObject.SetActive(true);
		// The bowl's content: the tomato and the water mixed by volume.
		Color average = new Color(0.8f, 0.6f, 0.6f);
		// Sets the average tint the layers are stirred towards, and the single frame lets it take
		// effect before the mixer is touched.
		mixture.UpdateContentAverageTint(0.5f, 0.3f, average);
		TestGame.RunFrames(1);

		Touch(mixerRoot.position, TouchPhase.Began);
		TestGame.RunFrames(5);
		// Five frames into the hold, the first layer has turned to 140 degrees.
		Assert.Equal(140f, layers[0].transform.localEulerAngles.z, 1);
		Color tomato = ColorExtensions.FromHex("D83A2A");
		// Five frames in, the tint is 500/1440 ≈ 0.347 of the way from the tomato's colour to the
		// average; ten frames later both layers have reached it.
		AssertColor(Color.Lerp(tomato, average, 500f / 1440f), layers[0].Tint);
		TestGame.RunFrames(10);
		AssertColor(average, layers[0].Tint);
		AssertColor(average, layers[1].Tint);
		Assert.Equal(new Vector3(2, 1, 1), mixture.m_VortexContainer.localScale);

		// After release the first layer still turns from one frame to the next.
		Touch(mixerRoot.position, TouchPhase.Ended);
		TestGame.RunFrames(2);
		float angle = layers[0].transform.localEulerAngles.z;
		TestGame.RunFrames(1);
		Assert.NotEqual(angle, layers[0].transform.localEulerAngles.z);
		// 150 frames later the layer has come to rest: its angle no longer changes between frames.
		TestGame.RunFrames(150);
		angle = layers[0].transform.localEulerAngles.z;
		TestGame.RunFrames(1);
		Assert.Equal(angle, layers[0].transform.localEulerAngles.z);
	}

	[Fact]
	public void TheSoupsToppingsAreLaidOneOnAnotherInTheOrderTheyWereAddedAndSavedForTheSchoolYardOnceThoughAddedAgainAfterPrevious()
	{
		// The jug that pours into the soup bowl and the transfer step's scene are registered under
		// the same paths before the flow reaches them.
		TestGame.BuildViewScene("BowlTransferStep", ToppingAndTransferTests.BuildBowlTransferStepScene<CustomBowlTransferStepView>);
		Resources.AddPrefab("Bowl/Blender", ToppingAndTransferTests.PouringJugPrefab());
		OpenBlendStep("AutomaticBlender");
		// Blend fully and give the flow 90 frames to move on to the toppings step.
		HoldBlendButton(FRAMES_TO_BLEND);
		TestGame.RunFrames(90);

		// The toppings go through the same two anchors and lay three toppings: two croutons, then
		// cheese.
		DragBothIngredientsIn();

		Transform toppings = RecipeBowl("SoupBowl").GetComponent<SoupContentController>().m_SpecialIngredientAnchorPoint;
		Assert.Equal(3, toppings.childCount);
		string[] order = { "CroutonTopping", "CroutonTopping", "CheeseTopping" };
		for (int i = 0; i < 3; i++)
		{
			Assert.StartsWith(order[i], toppings.GetChild(i).name);
			// Each later topping sits 0.1 further along -z: 0, then -0.1, then -0.2.
			Assert.Equal(new Vector3(0, 0, -0.1f * i), toppings.GetChild(i).localPosition);
		}

		RecipeStepTests.TapNext();
		TestGame.RunFrames(60);
		Assert.Equal("Pour", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		// The step records each topping name once; sorting makes the comparison ignore order.
		Assert.Equal(new[] { "Cheese", "Crouton" }, RecipeManager.Instance.GetItemsFromStep("Soup", "Toppings").OrderBy(item => item));

		// Going back from the pour step empties the soup bowl and removes the laid toppings.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.Equal("Toppings", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		Assert.Empty(RecipeBowl("SoupBowl").CurrentIngredientsInBowl);
		Assert.Equal(0, toppings.childCount);
		DragBothIngredientsIn();
		RecipeStepTests.TapNext();
		TestGame.RunFrames(60);
		// Laid again, the toppings are three and each name is still recorded once.
		Assert.Equal(3, toppings.childCount);
		Assert.Equal(new[] { "Cheese", "Crouton" }, RecipeManager.Instance.GetItemsFromStep("Soup", "Toppings").OrderBy(item => item));
	}

	[Fact]
	public void TheBatterReopenedFromTheFoodColoringStepHasAnEmptyBowlAndPouredAgainGoesOnWithItsIngredientsOnce()
	{
		PourTheBatter();
		RecipeStepTests.TapNext();
		TestGame.RunFrames(90);
		Assert.Equal("CUSTOM_FOOD_COLORING_STEP", RecipeStepTests.CurrentView);

		// Going back from food colouring to the batter step clears the step's added items, the
		// bowl's ingredients and its special ingredients.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.Equal("Batter", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		Bowl batter = RecipeBowl("MixingBowl");
		Assert.Empty(RecipeManager.Instance.GetCurrentRecipeStep().AddedItems);
		Assert.Empty(batter.CurrentIngredientsInBowl);
		Assert.Empty(batter.BowlContentController.SpecialIngredients);

		DragBothIngredientsIn();
		RecipeStepTests.TapNext();
		TestGame.RunFrames(90);
		Assert.Equal("CUSTOM_FOOD_COLORING_STEP", RecipeStepTests.CurrentView);
		// Poured again, the bowl holds two flour and one milk, not twice as much.
		Assert.Equal(new Dictionary<string, float> { { "Flour", 2f }, { "Milk", 1f } }, batter.CurrentIngredientsInBowl);
	}

	[Fact]
	public void TheCupcakesBatterLayersStackInTheOrderTheyWereAddedAndOnePastTheTopIsEmptied()
	{
		PourTheBatter();

		Transform layers = RecipeBowl("MixingBowl").GetComponentInChildren<IngredientLayerController>().transform;
		// World height of the Bottom anchor: the bowl's y less 80.
		float bottom = RecipeStepTests.BOWL_POSITION.y - 80;
		string[] order = { "FlourLayer", "FlourLayer", "MilkLayer" };
		for (int i = 0; i < 3; i++)
		{
			// Children 0 and 1 are the Bottom and Top anchors added in MixingBowlPrefab.
			Transform layer = layers.GetChild(i + 2);
			Assert.StartsWith(order[i], layer.name);
			// Each rests on the one below, sunk into it by a fifth of its height, and a half step further back.
			Assert.Equal(bottom + 20 + 32 * i, layer.position.y, 3);
			Assert.Equal(-0.5f * i, layer.position.z, 3);
			// Worked: centres at -60, -28 and 4 from the bowl's centre give tops at -40, -8 and
			// 24; only the third passes Top at 10, so only its content is hidden.
			Assert.Equal(i < 2, layer.GetChild(0).gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheFoodColoringStepTintsTheBatterWithThePickedColourAloneAndEndsOnceThreeDropsOfItAreIn()
	{
		PourTheBatter();
		RecipeStepTests.TapNext();
		TestGame.RunFrames(90);
		Assert.Equal("CUSTOM_FOOD_COLORING_STEP", RecipeStepTests.CurrentView);
		Bowl batter = RecipeBowl("MixingBowl");
		Renderer batterSprite = batter.GetComponentInChildren<Volume>().m_Volume.GetComponent<Renderer>();

		TapColor("Red");
		// Picking red paints the dropper's drop with red's base colour.
		Assert.Equal(GameConstants.GAME_COLORS["Red"].m_ColourBase, Object.FindObjectOfType<CustomFoodColoringIngredientObject>().m_Drop.GetComponent<Renderer>().material.GetColor("_BaseColor"));
		SqueezeDropper();
		// One squeeze records one FoodColoringRed and tints the batter.
		Assert.Equal(1f, batter.FoodColoringIngredients["FoodColoringRed"]);
		Assert.Equal(ColorExtensions.FromHex("E51837"), batterSprite.material.color);

		// Picking blue replaces red: after two squeezes only FoodColoringBlue is left, at 2, the
		// batter shows blue's tint, and the step stays open.
		TapColor("Blue");
		SqueezeDropper();
		SqueezeDropper();
		Assert.Equal(new Dictionary<string, float> { { "FoodColoringBlue", 2f } }, batter.FoodColoringIngredients);
		Assert.Equal(ColorExtensions.FromHex("0079C2"), batterSprite.material.color);
		Assert.Equal("CUSTOM_FOOD_COLORING_STEP", RecipeStepTests.CurrentView);
		Assert.True(RecipeManager.Instance.ContainsFoodColoring());

		// The third drop of the same colour ends the step within 60 frames.
		SqueezeDropper();
		Assert.Equal(3f, batter.FoodColoringIngredients["FoodColoringBlue"]);
		TestGame.RunFrames(60);
		Assert.NotEqual("CUSTOM_FOOD_COLORING_STEP", RecipeStepTests.CurrentView);
	}
}
