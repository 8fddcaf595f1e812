/*
 * Runs a recipe's lunch box steps against scenes and prefabs built in code. Each test resets the
 * game, starts the school yard and registers prefabs under the Resources paths the game loads them
 * from. OpenStep then launches the main menu, loads a recipe and steps through the earlier steps,
 * building the lunch box views only just before the wanted step. Taps and drags are given as world
 * points and turned into screen points. The tests cover shape, background, drawing and sticker
 * picks, the food transfer and the way back from it, the payoff that writes the gallery files, and
 * the gallery's scroll list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The lunch box steps at the end of the sandwich, their scenes built as the editor saved them and the lunch box, its
/// shapes, trays, stickers and photo camera stood in as their prefabs: shape and background, drawing, stickers and
/// photos, the food transfer, the payoff that saves the lunch box to the gallery; and the gallery's scroll list.
/// </summary>
public class LunchboxTests
{
	private static readonly Vector3 LUNCH_BOX_POSITION = new Vector3(0, 100, 0);
	private static readonly Vector3 TRAY_POSITION = new Vector3(-300, -150, 0);
	private static readonly Color RED = new Color(1, 0, 0, 1);
	private static readonly Color GREEN = new Color(0, 1, 0, 1);
	private static readonly Color BLUE = new Color(0, 0, 1, 1);

	public LunchboxTests()
	{
		// The prefabs are registered in the constructor, before any test loads a recipe that
		// instantiates them.
		TestGame.Reset();
		CameraManager.Init();
		SchoolYardTests.Start();
		AddPrefabs();
	}

	#region Scenes and prefabs
	/// <summary>
	/// The prefabs of the lunch box steps: the lunch box, its shapes, trays, tray items, stickers and photo camera.
	/// </summary>
	internal static void AddPrefabs()
	{
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
		Resources.AddPrefab("RecipeItem/LunchBoxManager", LunchboxPrefab());
		// Only these four shapes get prefabs. The tests tap Lunchbox3 and put on Lunchbox1.
		foreach (string shape in new[] { "Lunchbox1", "Lunchbox3", "Lunchbox4", "Lunchbox5" })
		{
			Resources.AddPrefab("Prefabs/LunchboxCustomization/LunchboxShapes/" + shape, ShapePrefab(shape));
		}
		Resources.AddPrefab("Tray/LunchboxTray", TrayPrefab());
		Resources.AddPrefab("Tray/ScrollData/LunchboxScrollData", Prefab<LunchboxScrollData>("LunchboxScrollData").gameObject);
		Resources.AddPrefab("Tray/ScrollData/LunchboxCustomizationScrollData", Prefab<LunchboxCustomizationScrollData>("LunchboxCustomizationScrollData").gameObject);
		Resources.AddPrefab("Tray/ScrollItem/ColorScrollDataItem", Prefab<ColorScrollDataItem>("ColorScrollDataItem").gameObject);
		Resources.AddPrefab("Prefabs/Stickers/StickerStar", StickerPrefab("StickerStar"));
		Resources.AddPrefab("Prefabs/Stickers/StickerFlower", StickerPrefab("StickerFlower"));
		Resources.AddPrefab("Prefabs/Cameras/InGamePhotoCamera", Prefab<Camera>("InGamePhotoCamera").gameObject);
		Resources.AddPrefab("Dessert/Sandwich", Prefab<Dessert>("Sandwich").gameObject);
		Resources.AddPrefab("Confetti/ConfettiMaker", Prefab<ConfettiMaker>("ConfettiMaker").gameObject);
		Resources.AddPrefab("Prefabs/GameScene/Tray/ScrollDataItem/GiftBoxContainer", Prefab<HKGiftBox>("GiftBoxContainer").gameObject);
		// Tray items are blank, inactive objects: the tests look at item IDs and containers, never
		// at how the items look.
		foreach (string item in new[] { "Empty", "BlueLineBackgroundTile", "PatternStars", "StickerStar", "StickerHeart", "StickerFlower" })
		{
			Resources.AddPrefab("Tray/Items/" + item, Blank(item));
		}
	}

	private static GameObject Blank(string name)
	{
		GameObject prefab = new GameObject(name);
		// Inactive, so a template's components do not run while it is only being registered.
		prefab.SetActive(false);
		return prefab;
	}

	private static T Prefab<T>(string name) where T : Component
	{
		return Blank(name).AddComponent<T>();
	}

	/// <summary>
	/// The child is parented before its local position is set, so the position is relative to the
	/// parent.
	/// </summary>
	private static T Child<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		Transform child = new GameObject(name).transform;
		child.SetParent(parent);
		child.localPosition = localPosition;
		return child.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// A drawing canvas of 100 x 100 pixels on a quad of 200 x 200 world units over the lunch box.
	/// </summary>
	private static LunchboxCanvas Canvas(string name, Transform parent)
	{
		LunchboxCanvas canvas = Child<LunchboxCanvas>(name, parent, Vector3.zero);
		// A scale of 200 stretches the quad to 200 world units. With 100 pixels a side, each pixel
		// covers 2 units.
		canvas.transform.localScale = new Vector3(200, 200, 1);
		canvas.gameObject.AddComponent<BoxCollider>();
		canvas.m_Renderer = canvas.gameObject.AddComponent<MeshRenderer>();
		canvas.m_CanvasSize = 100;
		return canvas;
	}

	/// <summary>
	/// The lunch box with its four layers (stickers laid within the shape's outline) and its latch, 80 below it.
	/// </summary>
	internal static GameObject LunchboxPrefab()
	{
		LunchboxManager lunchbox = Prefab<LunchboxManager>("LunchBoxManager");
		Transform root = lunchbox.transform;
		// The layers are ordered by local z: background at 2, drawing at 1, stickers and shape at
		// 0.
		BackgroundLayer background = Child<BackgroundLayer>("Background", root, new Vector3(0, 0, 2));
		TestGame.Set(background, "m_BackgroundMeshRenderer", background.gameObject.AddComponent<MeshRenderer>());
		DrawingLayer drawing = Child<DrawingLayer>("Drawing", root, new Vector3(0, 0, 1));
		TestGame.Set(drawing, "m_Canvas", Canvas("Canvas", drawing.transform));
		TestGame.Set(drawing, "m_GlitterMaskCanvas", Canvas("GlitterMask", drawing.transform));
		TestGame.Set(drawing, "m_MatteBrush", Texture2D.whiteTexture);
		StickerLayer stickers = Child<StickerLayer>("Stickers", root, Vector3.zero);
		TestGame.Set(stickers, "m_StickerManager", stickers.gameObject.AddComponent<StickerOnColliderManager>());
		// The latch is active in the prefab. The food transfer test expects the step to hide it
		// until the food is in.
		UIButton latch = TestGame.Box("Latch", new Vector3(0, -80, 0), new Vector3(60, 40, 1), root).AddComponent<UIButton>();
		latch.gameObject.SetActive(true);
		TestGame.Set(lunchbox, "m_ShapeLayer", Child<ShapeLayer>("Shape", root, Vector3.zero));
		TestGame.Set(lunchbox, "m_BackgroundLayer", background);
		TestGame.Set(lunchbox, "m_DrawingLayer", drawing);
		TestGame.Set(lunchbox, "m_StickerLayer", stickers);
		TestGame.Set(lunchbox, "m_LatchButton", latch);
		return lunchbox.gameObject;
	}

	/// <summary>
	/// A shape whose lid opens and closes in half a second (shutting 0.4 seconds in), with an outline 300 wide.
	/// </summary>
	private static GameObject ShapePrefab(string name)
	{
		LunchboxShape shape = Prefab<LunchboxShape>(name);
		Animation lid = shape.gameObject.AddComponent<Animation>();
		// Both clips last half a second. The Close clip's event at 0.4 s calls OnLunchboxClosed on
		// this object, where LunchboxAnimationEvents is added.
		lid.AddClip(new AnimationClip { name = "Open", length = 0.5f }, "Open");
		AnimationClip close = new AnimationClip { name = "Close", length = 0.5f };
		close.AddEvent(new AnimationEvent { time = 0.4f, functionName = "OnLunchboxClosed" });
		lid.AddClip(close, "Close");
		shape.gameObject.AddComponent<LunchboxAnimationEvents>();
		HKLunchbox textures = Child<HKLunchbox>("Textures", shape.transform, Vector3.zero);
		textures.gameObject.SetActive(false);
		PolygonCollider2D outline = Child<PolygonCollider2D>("Outline", shape.transform, Vector3.zero);
		// A 300 x 300 square centred on the shape. The sticker test drops stickers both inside it
		// and outside it.
		outline.points = new[] { new Vector2(-150, -150), new Vector2(150, -150), new Vector2(150, 150), new Vector2(-150, 150) };
		TestGame.Set(shape, "m_LunchboxAnimation", lid);
		TestGame.Set(shape, "m_LatchHint", Child<HintAnimation>("LatchHint", shape.transform, Vector3.zero));
		TestGame.Set(shape, "m_ShapeMask", new Texture2D(4, 4));
		TestGame.Set(shape, "m_HKLunchBoxTextures", textures);
		TestGame.Set(shape, "m_MaskScalingTransform", Child<Transform>("MaskScaling", shape.transform, Vector3.zero));
		return shape.gameObject;
	}

	/// <summary>
	/// The lunch box tray, shown from the start: its items 120 apart from its left end, in containers that can be
	/// dragged out; it does not scroll by itself.
	/// </summary>
	private static GameObject TrayPrefab()
	{
		LunchboxTrayController tray = Prefab<LunchboxTrayController>("LunchboxTray");
		// Placed at (-300, -150), the tray stays clear of the lunch box anchor at (0, 100).
		tray.transform.position = TRAY_POSITION;
		tray.m_UIPanel = tray.gameObject.AddComponent<UIPanel>();
		// With no auto-scroll, the containers stay where they are between taps, so positions found
		// by TrayItem remain valid.
		TestGame.Set(tray, "m_AutoScrollOnStart", false);
		ScrollItemController scroll = Child<ScrollItemController>("Items", tray.transform, Vector3.zero);
		BakingTrayDataController data = scroll.gameObject.AddComponent<BakingTrayDataController>();
		data.m_ScrollItemController = scroll;
		DraggableItemContainerManager manager = scroll.gameObject.AddComponent<DraggableItemContainerManager>();
		TestGame.Set(manager, "m_ScrollItemController", scroll);
		// The scroll controller copies this template for each item, and its 100 x 100 box is what
		// a tap or drag hits.
		TestGame.Set(scroll, "m_ItemContainerTemplate", TestGame.Box("Container", Vector3.zero, new Vector3(100, 100, 1), scroll.transform).AddComponent<DraggableItemContainer>());
		TestGame.Set(scroll, "m_ItemContainersManager", manager);
		TestGame.Set(tray, "m_TrayDataController", data);
		tray.m_SubjectsList.Add(scroll);
		return tray.gameObject;
	}

	private static GameObject StickerPrefab(string name)
	{
		GameObject sticker = TestGame.Box(name, Vector3.zero, new Vector3(60, 60, 1));
		sticker.AddComponent<MeshRenderer>();
		return sticker;
	}

	/// <summary>
	/// Both customization views are built the same way: a next button, plus the lunch box anchor at
	/// (0, 100).
	/// </summary>
	private static void BuildCustomizationScene<T>() where T : View
	{
		GameObject root = new GameObject("LunchBoxStepView");
		root.SetActive(false);
		T view = root.AddComponent<T>();
		TestGame.Set(view, "m_NextButton", RecipeStepTests.NextButton(root.transform));
		TestGame.Set(view, "m_LunchBoxAnchor", RecipeStepTests.Anchor("LunchBoxAnchor", LUNCH_BOX_POSITION, root.transform));
		root.SetActive(true);
	}

	/// <summary>
	/// The food waits at (-300, 0); the lunch box stands at (100, 0); the food goes by (-100, 200).
	/// </summary>
	private static void BuildFoodTransferScene()
	{
		GameObject root = new GameObject("FoodTransferStepView");
		root.SetActive(false);
		LunchBoxFoodTransferStepView view = root.AddComponent<LunchBoxFoodTransferStepView>();
		LunchBoxFoodTransferSceneSetup setup = Child<LunchBoxFoodTransferSceneSetup>("SceneSetup", root.transform, Vector3.zero);
		Transform to = RecipeStepTests.Anchor("To", new Vector3(100, 0, 0), setup.transform);
		TestGame.Set(setup, "m_FromAnchor", RecipeStepTests.Anchor("From", new Vector3(-300, 0, 0), setup.transform));
		TestGame.Set(setup, "m_ToAnchor", to);
		// The curve passes through (-100, 200) and ends on the To anchor, so the food finishes
		// where the lunch box stands.
		TestGame.Set(setup, "m_CatmullRomToAnchors", new[] { RecipeStepTests.Anchor("Over", new Vector3(-100, 200, 0), setup.transform), to });
		view.m_SceneSetups = new SceneSetup[] { setup };
		root.SetActive(true);
	}

	internal static void BuildScenes()
	{
		TestGame.BuildViewScene("LunchBoxCustomizationStep", BuildCustomizationScene<LunchBoxCustomizationStepView>);
		TestGame.BuildViewScene("LunchBoxBackgroundStep", BuildCustomizationScene<LunchBoxBackgroundStepView>);
		TestGame.BuildViewScene("LunchBoxFoodTransferStep", BuildFoodTransferScene);
		TestGame.BuildViewScene("LunchBoxPayoffStep", () => new GameObject("PayoffStepView").AddComponent<LunchBoxPayoffStepView>());
	}
	#endregion

	#region Helpers
	private static LunchboxManager Lunchbox
	{
		// Looked up on every read, so each call returns the recipe's current lunch box item.
		get { return (LunchboxManager)RecipeManager.Instance.GetRecipeItem("LunchBoxManager"); }
	}

	/// <summary>
	/// Starts the recipe (the sandwich), goes on through the steps before the one of the nick name (their scenes are not
	/// built), then opens it with the lunch box steps' scenes.
	/// </summary>
	private static void OpenStep(string nickName, string shape = null, string recipe = "Sandwich")
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe(recipe);
		// Three frames let the recipe set up its items, including the lunch box, before a shape is
		// put on it.
		TestGame.RunFrames(3);
		if (shape != null)
		{
			// As a lunch box of the gallery is taken again: its shape is put on before its steps.
			Lunchbox.ShapeLayer.SwitchLunchboxShape(shape);
		}
		GoOnToStep(nickName);
	}

	/// <summary>
	/// Goes on through the recipe's steps before the one of the nick name (their scenes are not built), then opens it
	/// with the lunch box steps' scenes.
	/// </summary>
	internal static void GoOnToStep(string nickName)
	{
		// The check is against the next step, so the loop stops when the wanted step is one ahead.
		while (RecipeManager.Instance.GetNextRecipeStep().StepNickName != nickName)
		{
			RecipeManager.Instance.GoToNextStep();
			TestGame.RunFrames(3);
		}
		// The scenes are built only now, just before the last advance. Sixty frames then let the
		// step's scene load and the lunch box settle.
		BuildScenes();
		RecipeManager.Instance.GoToNextStep();
		TestGame.RunFrames(60);
	}

	/// <summary>
	/// The world position of the first container of the tray that shows the item.
	/// </summary>
	private static Vector3 TrayItem(string itemId)
	{
		ScrollItemController scroll = Object.FindObjectOfType<ScrollItemController>();
		// First throws when no container shows the item, so a missing item fails the test right
		// here.
		return scroll.ItemContainers.First(item => item.GetComponent<ItemContainer>().m_ItemId == itemId).transform.position;
	}

	private static void Tap(Vector3 world)
	{
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Tap(screen.x, screen.y);
		// Runs one frame, fewer than the gallery test's three, between each tap and the checks
		// that follow.
		TestGame.RunFrames(1);
	}
	#endregion

	[Fact]
	public void AShapePickedInTheTrayGoesOnTheLunchBoxAndALockedShapeLeadsToTheStoreLeavingItAsItWas()
	{
		OpenStep("LunchBoxShape");
		Assert.Equal("LUNCH_BOX_CUSTOMIZATION_STEP", RecipeStepTests.CurrentView);
		// Lunchbox2 is not offered in the shape tray at all.
		Assert.DoesNotContain(Object.FindObjectsOfType<ItemContainer>(), item => item.m_ItemId == "Lunchbox2");
		Tap(TrayItem("Lunchbox3"));
		Assert.Equal("Lunchbox3", Lunchbox.ShapeLayer.LunchboxName);
		Assert.Equal("Lunchbox3", RecipeManager.Instance.m_LunchBoxID);
		// The picked shape's object is parented under the shape layer.
		Assert.Equal(Lunchbox.ShapeLayer.transform, Lunchbox.ShapeLayer.LunchboxShape.transform.parent);

		// The kebabs' pack, whose shape this is, is not bought: the store popup offers it.
		Tap(TrayItem("Lunchbox6"));
		TestGame.RunFrames(2);
		Assert.Equal("STORE_POPUP", RecipeStepTests.CurrentView);
		Assert.Equal("Lunchbox3", Lunchbox.ShapeLayer.LunchboxName);
		Assert.Equal("Lunchbox3", RecipeManager.Instance.m_LunchBoxID);
		// The step's added items still list only Lunchbox3: the locked pick added nothing.
		Assert.Equal(new[] { "Lunchbox3" }, RecipeManager.Instance.GetCurrentRecipeStep().AddedItems.Keys);
		Assert.False(InAppStoreController.Instance.HasUserPurchasedProducts());
	}

	[Fact]
	public void TheBackgroundsOfTheShippedConfigurationAreOfferedUnlockedAndOneTappedGoesOnTheLunchBoxWhileALockedOneStaysLocked()
	{
		OpenStep("LunchBoxBackground");
		Assert.Equal("LUNCH_BOX_BACKGROUND_STEP", RecipeStepTests.CurrentView);
		// The two free backgrounds have no gift box on their tray items. The locked PatternStars
		// does have one.
		Assert.All(new[] { "Empty", "BlueLineBackgroundTile" }, background => Assert.Null(Object.FindObjectsOfType<ItemContainer>().First(item => item.m_ItemId == background).Item.GetComponent<HKGiftBox>()));
		BackgroundLayer background = Lunchbox.BackgroundLayer;
		Tap(TrayItem("BlueLineBackgroundTile"));
		Assert.Equal("BlueLineBackgroundTile", background.BackgroundName);
		MeshRenderer backgroundRenderer = background.GetComponent<MeshRenderer>();
		Assert.True(backgroundRenderer.enabled);
		Assert.Equal(new Vector2(1, 3), backgroundRenderer.material.mainTextureScale);

		Assert.NotNull(Object.FindObjectsOfType<ItemContainer>().First(item => item.m_ItemId == "PatternStars").Item.GetComponent<HKGiftBox>());
		Tap(TrayItem("PatternStars"));
		// Thirty frames give the locked pick time to respond. The background stays as it was, and
		// nothing is bought or unlocked.
		TestGame.RunFrames(30);
		Assert.Equal("BlueLineBackgroundTile", background.BackgroundName);
		Assert.False(InAppStoreController.Instance.HasUserPurchasedProducts());
		Assert.False(RewardManager.IsAchievementComplete("PatternStars"));
	}

	[Fact]
	public void DrawingWithAColourPaintsTheLunchBoxsDrawingWhereTheFingerWentAndNowhereElse()
	{
		OpenStep("LunchBoxDrawing");
		LunchboxCanvas drawing = Lunchbox.DrawingLayer.DrawingCanvas;
		Tap(TrayItem("Red"));

		// The drag runs from 50 units left of the lunch box centre to 50 units right of it, and
		// the canvas is centred there too.
		RecipeStepTests.Drag(LUNCH_BOX_POSITION + new Vector3(-50, 0, 0), LUNCH_BOX_POSITION + new Vector3(50, 0, 0));

		// The quad's 200 units are the canvas's 100 pixels: the finger went along row 50 from column 25 to 75.
		Color red = GameConstants.GAME_COLORS["Red"].m_ColourBase;
		Color[] pixels = drawing.CanvasTexture.GetPixels();
		int[] painted = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].a > 0).ToArray();
		Assert.NotEmpty(painted);
		// Columns 23 to 77 and rows 48 to 52 leave a two-pixel margin around the traced line.
		Assert.All(painted, i => Assert.InRange(i % 100, 23, 77));
		Assert.All(painted, i => Assert.InRange(i / 100, 48, 52));
		Assert.All(painted, i => Assert.Equal((Color32)red, (Color32)pixels[i]));
		// Columns 25 and 75 are both painted, so the stroke spans the whole drag.
		Assert.Contains(Enumerable.Range(0, pixels.Length), i => i % 100 == 25 && pixels[i].a > 0);
		Assert.Contains(Enumerable.Range(0, pixels.Length), i => i % 100 == 75 && pixels[i].a > 0);
		Assert.Equal("Red", drawing.m_ColorID);
	}

	[Fact]
	public void StickersDraggedOntoTheLunchBoxStayWhereTheyWereDroppedOnesLeftOffItGoAndItsPhotosAreTakenAtTheEnd()
	{
		OpenStep("LunchBoxSticker", "Lunchbox1");
		Vector3 first = LUNCH_BOX_POSITION + new Vector3(-60, 40, 0);
		Vector3 second = LUNCH_BOX_POSITION + new Vector3(70, -30, 0);
		Vector3 offTheBox = new Vector3(-400, 300, 0);

		RecipeStepTests.Drag(TrayItem("StickerStar"), first);
		TestGame.RunFrames(1);
		RecipeStepTests.Drag(TrayItem("StickerFlower"), second);
		TestGame.RunFrames(1);
		// A third sticker dropped off the box at (-400, 300) is discarded, which leaves two.
		RecipeStepTests.Drag(TrayItem("StickerStar"), offTheBox);
		TestGame.RunFrames(1);
		DroppedItem[] stickers = Object.FindObjectsOfType<DroppedItem>();
		Assert.Equal(new[] { "StickerFlower", "StickerStar" }, stickers.Select(sticker => sticker.m_ItemId).OrderBy(id => id));
		Assert.True(Vector3.Distance(first, stickers.Single(sticker => sticker.m_ItemId == "StickerStar").transform.position) < 0.01f);
		Assert.True(Vector3.Distance(second, stickers.Single(sticker => sticker.m_ItemId == "StickerFlower").transform.position) < 0.01f);
		// The stickers that stay are parented to the sticker layer.
		Assert.All(stickers, sticker => Assert.Equal(Lunchbox.StickerLayer.transform, sticker.transform.parent));

		// Dragging a placed sticker off the box removes it.
		RecipeStepTests.Drag(second, offTheBox);
		TestGame.RunFrames(1);
		Assert.Equal("StickerStar", Object.FindObjectsOfType<DroppedItem>().Single().m_ItemId);

		RecipeStepTests.TapNext();
		TestGame.RunFrames(1);
		RecipeManager recipeManager = RecipeManager.Instance;
		// The photos are 1024 x 768 and the thumbnails 341 x 256, a third of each side, with 1024
		// / 3 rounded down to 341.
		Assert.Equal(new[] { 1024, 768, 341, 256 }, new[] { recipeManager.m_LunchBoxSurface.width, recipeManager.m_LunchBoxSurface.height, recipeManager.m_LunchBoxSurfaceThumbnail.width, recipeManager.m_LunchBoxSurfaceThumbnail.height });
		Assert.Equal(1024, recipeManager.m_LunchBoxSurfaceStickers.width);
		Assert.Equal(256, recipeManager.m_LunchBoxSurfaceThumbnailStickers.height);
		// The glitter photo is the mask canvas's own texture object, not a copy of it.
		Assert.Same(Lunchbox.DrawingLayer.GlitterMaskCanvas.CanvasTexture, recipeManager.m_LunchBoxSurfaceGlitter);
		Assert.True(Lunchbox.StickerLayer.gameObject.activeSelf && Lunchbox.DrawingLayer.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Sandwich", "Sandwich")]
	[InlineData("Cupcake", "Cupcake")]
	[InlineData("Kebabs", "Kebab")]
	public void TheFoodTransferPutsTheFoodIntoTheLunchBoxAndClosingTheLatchEndsTheStep(string recipe, string dessert)
	{
		// Each recipe's food prefab is registered under its dessert's name; the Kebabs recipe uses
		// Kebab.
		Resources.AddPrefab("Dessert/" + dessert, Prefab<Dessert>(dessert).gameObject);
		GenericFunctions.DeleteTextures(recipe);
		OpenStep("LunchBoxFoodTransfer", "Lunchbox1", recipe);
		GameObject food = RecipeManager.Instance.GetRecipeItem(dessert).gameObject;
		UIButton latch = Lunchbox.GetComponentInChildren<UIButton>(true);
		Assert.False(latch.gameObject.activeSelf);

		// 150 frames cover the lunch box's move and the food's trip into it.
		TestGame.RunFrames(150);
		// The lunch box has come to its centre (its shape's offset), the food inside it.
		Assert.Equal(new Vector3(0, 50, 0), Lunchbox.transform.position);
		Assert.Equal(new Vector2(0, 50), (Vector2)food.transform.position);
		Assert.True(food.activeSelf);
		Assert.True(latch.gameObject.activeSelf);
		// The food's photo, taken as it went in, is the picture that the school yard eats.
		Assert.True(File.Exists(Path.Combine(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, recipe + ".png")));

		// Tapping the latch is expected to hide the food and the latch within 30 frames, and 60
		// more frames bring the payoff view.
		Tap(latch.transform.position);
		TestGame.RunFrames(30);
		Assert.False(food.activeSelf);
		Assert.False(latch.gameObject.activeSelf);
		TestGame.RunFrames(60);
		Assert.Equal("LUNCH_BOX_PAYOFF_STEP", RecipeStepTests.CurrentView);
	}

	[Fact]
	public void BackFromTheFoodTransferTheStickerStepShowsTheLunchBoxAtItsPlaceWithTheFoodOutOfIt()
	{
		OpenStep("LunchBoxFoodTransfer", "Lunchbox1");
		Transform food = RecipeManager.Instance.GetRecipeItem("Sandwich").transform;
		Transform foodParent = food.parent;
		// The food is in; the lunch box moves to its centre, the food with it.
		TestGame.RunFrames(45);
		// An x strictly between 1 and 99 shows the lunch box is still moving, with the food
		// already parented to it.
		Assert.InRange(Lunchbox.transform.position.x, 1f, 99f);
		Assert.Same(Lunchbox.transform, food.parent);

		// Goes back one step through the pause popup's PREVIOUS_STEP action.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		TestGame.RunFrames(60);
		Assert.Equal("LunchBoxSticker", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
		// The lunch box is back at its anchor, its textures have no scaling parent, and the food
		// is back under its former parent.
		Assert.Equal(LUNCH_BOX_POSITION, Lunchbox.transform.position);
		Assert.Null(Lunchbox.ShapeLayer.LunchboxShape.HKLunchBoxTextures.m_ScalingParent);
		Assert.Same(foodParent, food.parent);
	}

	private static Texture2D Picture(Color color)
	{
		// An 8 x 6 picture with a single coloured pixel at (5, 2), each colour different so every
		// saved file can be told apart.
		Texture2D picture = new Texture2D(8, 6);
		picture.SetPixel(5, 2, color);
		picture.Apply();
		return picture;
	}

	[Fact]
	public void TheLunchBoxPayoffSavesTheLunchBoxToTheGalleryAndEndsTheRecipe()
	{
		RecipeManager recipeManager = RecipeManager.Instance;
		// The recipe's photo fields are set by hand, as the sticker step would leave them, so the
		// payoff has pictures to save.
		recipeManager.m_LunchBoxID = "Lunchbox3";
		recipeManager.m_LunchBoxSurface = Picture(RED);
		recipeManager.m_LunchBoxSurfaceThumbnail = Picture(GREEN);
		recipeManager.m_LunchBoxSurfaceStickers = Picture(BLUE);
		recipeManager.m_LunchBoxSurfaceThumbnailStickers = Picture(Color.yellow);
		recipeManager.m_LunchBoxSurfaceGlitter = Picture(Color.white);

		OpenStep("LunchBoxPayoff");
		Assert.Equal("LUNCH_BOX_PAYOFF_STEP", RecipeStepTests.CurrentView);
		Assert.Empty(GalleryItemManager.Instance.GalleryItems);
		// 150 frames let the payoff save the lunch box and the flow return to the main menu.
		TestGame.RunFrames(150);

		Assert.Equal("MAIN_MENU", RecipeStepTests.CurrentView);
		Assert.Single(GalleryItemManager.Instance.GalleryItems);
		string gallery = Path.Combine(TestGame.DataPath, "Gallery");
		// Each item gets five files, each one named with the item's index, here 0.
		Assert.All(new[] { "Thumbnail_0.png", "HighRes_0.png", "HighResSticker_0.png", "ThumbnailSticker_0.png", "HighResGlitter_0.png" }, file => Assert.True(File.Exists(Path.Combine(gallery, file))));
		GalleryItemData saved = new GalleryItemData(0);
		Assert.Equal("Lunchbox3", saved.ShapeID);
		// The thumbnail file holds the green thumbnail, not the red full picture.
		Assert.Equal(GREEN, saved.Thumbnail.GetPixel(5, 2));
		Assert.Equal(recipeManager.m_LunchBoxSurface.GetPixels(), saved.FullResolutionTexture.GetPixels());
		Assert.Equal(recipeManager.m_LunchBoxSurfaceStickers.GetPixels(), saved.FullResolutionStickerTexture.GetPixels());
		Assert.Equal(recipeManager.m_LunchBoxSurfaceThumbnailStickers.GetPixels(), saved.ThumbnailStickerTexture.GetPixels());
		Assert.Equal(recipeManager.m_LunchBoxSurfaceGlitter.GetPixels(), saved.FullResolutionGlitter.GetPixels());
	}

	[Fact]
	public void TheGalleryListsTheSavedLunchBoxesNewestFirstAndDeletingOneRenumbersTheRest()
	{
		Color[] colors = { RED, GREEN, BLUE };
		foreach (Color color in colors)
		{
			// Saved in the order red, green, blue, so they get indices 0, 1 and 2, and blue is the
			// newest.
			GalleryItemManager.Instance.SaveLunchboxPhotosToGallery("Lunchbox1", Picture(color), Picture(color), Picture(color), Picture(color), Picture(color));
		}
		GameObject screen = new GameObject("Gallery");
		// Built inactive, so every field is in place when the scroll data starts.
		screen.SetActive(false);
		GalleryScrollData gallery = screen.AddComponent<GalleryScrollData>();
		gallery.m_ScrollItemController = Child<ScrollItemController>("Cells", screen.transform, Vector3.zero);
		gallery.m_ScrollItemController.m_IsVertical = true;
		gallery.m_Bounds = screen.AddComponent<BoxCollider>();
		gallery.m_Bounds.size = new Vector3(400, 200, 1);
		// Two items per cell across a 400-wide box puts them at x -100 and +100, so three items
		// take two cells.
		gallery.m_NbItemsPerCell = 2;
		GalleryDataSlotItem slot = Prefab<GalleryDataSlotItem>("Slot");
		TestGame.Set(slot, "m_ThumbnailRenderer", slot.gameObject.AddComponent<MeshRenderer>());
		gallery.m_CellItemPrefab = slot.gameObject;
		screen.SetActive(true);

		// Newest first: indices 2, 1 and 0 across the cells.
		Assert.Equal(new[] { 2, 1, 0 }, gallery.Cells.SelectMany(cell => cell.CellItems).Select(item => item.GalleryItem.ItemIndex));
		GalleryDataSlotItem newest = gallery.Cells[0].CellItems[0];
		Assert.Equal(BLUE, ((Texture2D)newest.GetComponent<MeshRenderer>().material.mainTexture).GetPixel(5, 2));
		Assert.Equal(new[] { -100f, 100f }, gallery.Cells[0].CellItems.Select(item => item.transform.localPosition.x));

		// Removing index 1 moves blue from 2 down to 1 and deletes Thumbnail_2.png. The two items
		// left fit in one cell.
		GalleryItemManager.Instance.RemoveFromGallery(1);
		gallery.RefreshCells();
		TestGame.RunFrames(1);

		Assert.Single(gallery.Cells);
		Assert.Equal(new[] { 1, 0 }, gallery.Cells[0].CellItems.Select(item => item.GalleryItem.ItemIndex));
		Assert.Equal(BLUE, new GalleryItemData(1).Thumbnail.GetPixel(5, 2));
		Assert.False(File.Exists(Path.Combine(TestGame.DataPath, "Gallery", "Thumbnail_2.png")));
	}
}
