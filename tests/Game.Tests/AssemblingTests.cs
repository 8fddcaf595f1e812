/*
 * Tests for the sandwich and kebab recipe steps that run the game itself through its flow manager
 * rather than calling the steps directly. The constructor registers a scene builder for each step
 * view and a prefab for each resource path, then launches the flow at the main menu. Each test
 * opens a recipe with OpenSandwichAt or OpenKebabs, and acts through taps, drags and swipes at
 * world positions that are turned into screen points. It advances a set number of frames, then
 * asserts on the current view key, the step's added items and sandwich parts found by name. The
 * position constants are shared by the prefab builders and the gestures, so a gesture only hits a
 * part because both use the same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelraTia.Touches;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The sandwich's steps (bread and fillings put on its anchors, the top bread slice pressed on, the cocktail picks set
/// and pushed in, the split), their pause button and popup, and the kebab's threading, with their scenes built as the editor saved them and the
/// recipes' items, trays and threading lace stood in as their prefabs.
/// </summary>
public class AssemblingTests
{
	/// <summary>
	/// Where the sandwich root stands once loaded; the first test asserts it. Every sandwich
	/// gesture adds its offsets to it, for example the top slice swipe starts at (0, 50) + (0, 150)
	/// = (0, 200).
	/// </summary>
	private static readonly Vector3 DESSERT_POSITION = new Vector3(0, 50, 0);
	/// <summary>
	/// Both the tray root and its container template sit here; tests find the live items through
	/// TrayItem instead of assuming this point.
	/// </summary>
	private static readonly Vector3 TRAY_POSITION = new Vector3(-300, -300, 0);
	/// <summary>
	/// A drop point outside every sandwich anchor, used to check that an item dropped there goes
	/// back to the tray.
	/// </summary>
	private static readonly Vector3 AWAY = new Vector3(300, 200, 0);
	/// <summary>
	/// Filling anchor offsets from the sandwich root, 100 by 100 boxes, so at DESSERT_POSITION the
	/// left anchor spans x -120 to -20 and y 0 to 100.
	/// </summary>
	private static readonly Vector3 FILLING_LEFT = new Vector3(-70, 0, 0);
	private static readonly Vector3 FILLING_RIGHT = new Vector3(70, 0, 0);
	/// <summary>
	/// The top slice's offsets before and after it is pressed on; the test swipe runs from 150
	/// above the sandwich to its centre, which passes below the assembled 10.
	/// </summary>
	private static readonly Vector3 TOP_BREAD_SEPARATED = new Vector3(0, 150, 0);
	private static readonly Vector3 TOP_BREAD_ASSEMBLED = new Vector3(0, 10, 0);
	/// <summary>
	/// Pick heights above the sandwich; DragPickDown drags a pick from y 50 + 200 = 250 down to 50
	/// + 130 = 180.
	/// </summary>
	private const float PICK_SEPARATED_Y = 200;
	private const float PICK_ASSEMBLED_Y = 130;
	/// <summary>
	/// Height of the straight thread path; its collider is 80 tall, so a drop at THREAD_Y + 20, as
	/// one test makes, still lands on it.
	/// </summary>
	private const float THREAD_Y = 100;
	/// <summary>
	/// World points of the pause buttons. The popup's resume and previous buttons are built 800
	/// higher, so taps at these points hit them only after the panel has moved down by 800.
	/// </summary>
	private static readonly Vector3 PAUSE_BUTTON = new Vector3(-450, 330, 0);
	private static readonly Vector3 RESUME_BUTTON = new Vector3(200, 300, 0);
	private static readonly Vector3 PREVIOUS_BUTTON = new Vector3(300, 300, 0);

	/// <summary>
	/// The order matters: Reset clears the earlier test's state, and every scene and prefab has to
	/// be registered before Launch, since the flow and recipes load them by name afterwards.
	/// </summary>
	public AssemblingTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		// The flow starts at the main menu, which only needs a bare View.
		TestGame.BuildViewScene("MainMenu", () => new GameObject("MainMenuView").AddComponent<View>());
		// One generic builder serves both anchor steps and differs only in the view and listener
		// types.
		TestGame.BuildViewScene("BreadAddToAnchorStep", BuildAnchorsScene<BreadAddToAnchorStepView, BreadAddToAnchorStepListener>);
		TestGame.BuildViewScene("AddToAnchorsAndAssembleStep", BuildAnchorsScene<AddToAnchorsAndAssembleStepView, AddToAnchorsAndAssembleRecipeStepListener>);
		TestGame.BuildViewScene("BreadAssemblingStep", BuildBreadAssemblingScene);
		TestGame.BuildViewScene("SandwichSplitStep", BuildSandwichSplitScene);
		TestGame.BuildViewScene("ThreadingStep", BuildThreadingScene);
		TestGame.BuildViewScene("PausePopup", BuildPausePopupScene);
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
		Resources.AddPrefab("Dessert/Sandwich", SandwichPrefab());
		// The sandwich tray and the kebab tray differ only by the threading controller; see
		// TrayPrefab.
		Resources.AddPrefab("Tray/SandwichTray", TrayPrefab(false));
		Resources.AddPrefab("Tray/KebabTray", TrayPrefab(true));
		// The bread's sprite names; the first test checks that the placed white bread gives the
		// top slice "WhiteBreadTop" and its first mask "WhiteBreadMask0001".
		AddPrefab(global::BreadSlice.BREAD_ASSET_PATH + "WhiteBread/WhiteBreadData", AtlasData("WhiteBreadTop", "WhiteBreadBottom", "WhiteBreadLeft", "WhiteBreadRight"));
		AddPrefab(global::BreadSlice.BREAD_ASSET_PATH + "WhiteBreadMasks/WhiteBreadMasksData", AtlasData("WhiteBreadMask0001"));
		// The items of the sandwich's trays; they only need inactive art.
		foreach (string item in new[] { "WhiteBread", "BrownBread", "CheeseBread", "Ham", "Cheese", "Lettuce", "HeartPick", "StarPick" })
		{
			AddItemPrefab(item);
		}
		// Fruits are also threadable, and m_ItemId is set to their name because the kebab tests
		// compare the threaded pieces' ItemId against these names.
		foreach (string fruit in new[] { "Strawberry", "Banana", "Grapes" })
		{
			TestGame.Set(Threadable<KebabThreadableObject>(AddItemPrefab(fruit)), "m_ItemId", fruit);
		}
		// The plain ThreadableObject prefab, registered like the fruits but without an id.
		Threadable<ThreadableObject>(AddPrefab("Prefabs/EmptyThreadableObject", new GameObject("EmptyThreadableObject")));
		Resources.AddPrefab("Dessert/Kebab", KebabPrefab());
		// Enters the flow at MAIN_MENU, and the two frames let its view load before any test opens
		// a recipe.
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
	}

	#region Scenes and prefabs
	/// <summary>
	/// Deactivates the prefab so it stays an inactive template, and returns it so callers can keep
	/// adding components.
	/// </summary>
	private static GameObject AddPrefab(string path, GameObject prefab)
	{
		prefab.SetActive(false);
		Resources.AddPrefab(path, prefab);
		return prefab;
	}

	private static GameObject AddItemPrefab(string name)
	{
		return AddPrefab("Tray/Items/" + name, Item(name));
	}

	private static GameObject Child(string name, Transform parent, Vector3 position)
	{
		// The child is made by RecipeStepTests.Anchor, so its position follows that helper's
		// rules.
		return RecipeStepTests.Anchor(name, position, parent).gameObject;
	}

	/// <summary>
	/// A tray item's art: a blank sprite.
	/// </summary>
	private static GameObject Item(string name)
	{
		GameObject item = new GameObject(name);
		item.SetActive(false);
		item.AddComponent<MeshRenderer>();
		return item;
	}

	/// <summary>
	/// Makes the item a piece threaded on a skewer, 60 wide.
	/// </summary>
	private static T Threadable<T>(GameObject item) where T : ThreadableObject
	{
		// A 60 by 60 collider, as thick as its depth of 1 allows, added before the threadable
		// component that may look for it.
		item.AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
		return item.AddComponent<T>();
	}

	/// <summary>
	/// Builds the view's root inactive so that the fields can be wired through reflection first;
	/// every caller activates the root once its own fields are set.
	/// </summary>
	internal static T StepView<T>(string name) where T : Component
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		T view = root.AddComponent<T>();
		TestGame.Set(view, "m_NextButton", RecipeStepTests.NextButton(root.transform));
		return view;
	}

	/// <summary>
	/// Shared builder of the two anchor step views: dessert anchor, recipe step listener and a
	/// pause panel whose button sends GO_TO_PAUSE_POPUP.
	/// </summary>
	private static void BuildAnchorsScene<TView, TListener>() where TView : Component where TListener : RecipeStepListener
	{
		TView view = StepView<TView>("AddToAnchorsStepView");
		TestGame.Set(view, "m_DessertAnchor", RecipeStepTests.Anchor("DessertAnchor", DESSERT_POSITION, view.transform));
		TestGame.Set(view, "m_RecipeStepListener", view.gameObject.AddComponent<TListener>());
		// The pause button sits under a pause panel at PAUSE_BUTTON in world space, which
		// Tap(PAUSE_BUTTON) in the tests hits.
		BakingPausePanelController pause = Child("PausePanelController", view.transform, Vector3.zero).AddComponent<BakingPausePanelController>();
		pause.m_PausePanel = Child("PausePanel", pause.transform, Vector3.zero).AddComponent<UIPanel>();
		GameObject pauseButton = TestGame.Box("PauseButton", PAUSE_BUTTON, new Vector3(80, 80, 1), pause.m_PausePanel.transform);
		pauseButton.SetActive(true);
		UIButton button = pauseButton.AddComponent<UIButton>();
		button.m_ActionKey = "GO_TO_PAUSE_POPUP";
		((Observer)(object)view).m_SubjectsList.Add(button);
		view.gameObject.SetActive(true);
	}

	/// <summary>
	/// The pause popup: its panel slides down onto the screen with its resume, previous step and home buttons, and
	/// the special order of the recipe.
	/// </summary>
	private static void BuildPausePopupScene()
	{
		GameObject root = new GameObject("PausePopup");
		root.SetActive(false);
		PausePopupView view = root.AddComponent<PausePopupView>();
		// The panel starts at y 800, the same as m_ClosedPosition, which is off screen.
		LunchboxPausePanel panel = Child("PausePanel", root.transform, new Vector3(0, 800, 0)).AddComponent<LunchboxPausePanel>();
		panel.m_ClosedPosition = new Vector2(0, 800);
		// Each button is offset by the panel's 800 and is observed by the panel, which keeps its
		// resume and previous buttons in fields.
		UIButton PanelButton(string name, Vector3 position)
		{
			GameObject buttonObject = TestGame.Box(name, position + new Vector3(0, 800, 0), new Vector3(80, 80, 1), panel.transform);
			buttonObject.SetActive(true);
			UIButton button = buttonObject.AddComponent<UIButton>();
			panel.m_SubjectsList.Add(button);
			return button;
		}
		panel.m_ResumeButton = PanelButton("Resume", RESUME_BUTTON);
		panel.m_PreviousButton = PanelButton("Previous", PREVIOUS_BUTTON);
		panel.m_SpecialOrderParent = Child("SpecialOrder", panel.transform, Vector3.zero).transform;
		SpecialOrderItemPause order = Child("Order", panel.m_SpecialOrderParent, Vector3.zero).AddComponent<SpecialOrderItemPause>();
		TestGame.Set(order, "m_RequestName", Child("Title", order.transform, Vector3.zero).AddComponent<TextMesh>());
		// Two request containers; the pause test checks that the first one holds the order's
		// second request.
		CafeteriaTests.AddRequestContainers(order, 2);
		List<GameObject> anchors = new List<GameObject>();
		// One group of reward anchors per possible count. The inner bound gives "Anchors1" no
		// child, "Anchors2" Anchor1, and "Anchors3" Anchor1 and Anchor2, since i stops at count -
		// 1.
		for (int count = 1; count <= 3; count++)
		{
			anchors.Add(Child("Anchors" + count, order.transform, Vector3.zero));
			for (int i = 1; i < count && i <= 2; i++)
			{
				Child("Anchor" + i, anchors[count - 1].transform, Vector3.zero);
			}
		}
		TestGame.Set(order, "m_ItemRewardAnchors", anchors);
		view.m_PausePanel = panel;
		view.m_SubjectsList.Add(panel);
		root.SetActive(true);
	}

	/// <summary>
	/// The assembling view, whose hint draws a swipe down over the sandwich.
	/// </summary>
	private static void BuildBreadAssemblingScene()
	{
		// One scene setup that puts the dessert at DESSERT_POSITION, as in the anchor steps.
		BreadAssemblingStepView view = StepView<BreadAssemblingStepView>("BreadAssemblingStepView");
		AssembleSceneSetup setup = Child("SceneSetup", view.transform, Vector3.zero).AddComponent<AssembleSceneSetup>();
		setup.m_DessertAnchor = RecipeStepTests.Anchor("DessertAnchor", DESSERT_POSITION, view.transform);
		view.m_SceneSetups = new SceneSetup[] { setup };
		// The hint starts inactive; the assembling test asserts that it is shown when the step
		// begins and hidden as soon as the swipe ends.
		GameObject hint = Child("Hint", view.transform, Vector3.zero);
		hint.SetActive(false);
		view.m_Hint = hint.AddComponent<LineHintAnimation>();
		TestGame.Set(view.m_Hint, "m_Item", Child("Finger", hint.transform, Vector3.zero));
		// The hint's line goes from y 250 down to 100, the same direction as the swipe that
		// assembles the slice.
		TestGame.Set(view.m_Hint, "m_LineStart", RecipeStepTests.Anchor("Start", new Vector3(0, 250, 0), hint.transform));
		TestGame.Set(view.m_Hint, "m_LineEnd", RecipeStepTests.Anchor("End", new Vector3(0, 100, 0), hint.transform));
		view.gameObject.SetActive(true);
	}

	private static void BuildSandwichSplitScene()
	{
		SandwichSplitStepView view = StepView<SandwichSplitStepView>("SandwichSplitStepView");
		// The split step moves the sandwich toward this anchor at x -900; the split test waits
		// until it is past -850.
		TestGame.Set(view, "m_OffScreenAnchor", RecipeStepTests.Anchor("OffScreen", new Vector3(-900, 50, 0), view.transform));
		view.gameObject.SetActive(true);
	}

	internal static void BuildThreadingScene()
	{
		// The threading view only needs its next button, which the kebab tests watch.
		StepView<EmptyStepView>("ThreadingStepView").gameObject.SetActive(true);
	}

	/// <summary>
	/// A horizontal tray of the step's items 120 apart, from the tray's position rightwards, that can be dragged out
	/// upwards; the kebab's threads what is dragged out of it.
	/// </summary>
	internal static GameObject TrayPrefab(bool threading)
	{
		GameObject tray = new GameObject("Tray");
		tray.SetActive(false);
		tray.transform.position = TRAY_POSITION;
		// The scroll controller, the container manager, the data controller and the tray
		// controller all sit on the tray root and reference each other through the fields set
		// below.
		ScrollItemController scroll = tray.AddComponent<ScrollItemController>();
		DraggableItemContainerManager manager = tray.AddComponent<DraggableItemContainerManager>();
		TestGame.Set(manager, "m_ScrollItemController", scroll);
		// The container template is a 100 by 100 box at TRAY_POSITION, and each tray item is a
		// container made from it.
		TestGame.Set(scroll, "m_ItemContainerTemplate", TestGame.Box("Container", TRAY_POSITION, new Vector3(100, 100, 1), tray.transform).AddComponent<DraggableItemContainer>());
		TestGame.Set(scroll, "m_ItemContainersManager", manager);
		BakingTrayDataController data = tray.AddComponent<BakingTrayDataController>();
		data.m_ScrollItemController = scroll;
		BakingTrayController controller = tray.AddComponent<BakingTrayController>();
		controller.m_UIPanel = tray.AddComponent<UIPanel>();
		TestGame.Set(controller, "m_TrayDataController", data);
		// Auto scrolling on start is turned off; TrayItem reads each item's position at the moment
		// of every gesture.
		TestGame.Set(controller, "m_AutoScrollOnStart", false);
		controller.m_SubjectsList.Add(scroll);
		if (threading)
		{
			// Only the kebab tray gets a threading controller, which observes the same scroll
			// controller as the tray controller.
			ThreadingController threadingController = tray.AddComponent<ThreadingController>();
			threadingController.m_SubjectsList.Add(scroll);
			// Empty sound lists give the controller nothing to play.
			TestGame.Set(threadingController, "m_ThreadableObjectShiftSFX", new List<AudioClip>());
			TestGame.Set(threadingController, "m_ThreadableObjectSlidingSFX", new List<AudioClip>());
		}
		return tray;
	}

	/// <summary>
	/// The skewer: one lace along a straight thread path 500 long at THREAD_Y, threaded within 40 of it.
	/// </summary>
	private static GameObject ThreadingLacePrefab()
	{
		GameObject root = new GameObject("ThreadingLace");
		root.SetActive(false);
		ThreadingLace lace = Child("Lace", root.transform, Vector3.zero).AddComponent<ThreadingLace>();
		ThreadPath path = Child("Path", lace.transform, Vector3.zero).AddComponent<ThreadPath>();
		// The path's 500 by 80 collider is used as its safe zone.
		path.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(500, 80);
		path.transform.position = new Vector3(0, THREAD_Y, 0);
		TestGame.Set(path, "m_SafeZone", path.GetComponent<BoxCollider2D>());
		GameObject curve = Child("Curve", path.transform, Vector3.zero);
		curve.AddComponent<LineRenderer>();
		CubicBezierCurve bezier = curve.AddComponent<CubicBezierCurve>();
		// The four points and their field names pair by index, so the curve starts at x -250 and
		// ends at 250 with its control points at -100 and 100. All four share THREAD_Y, which
		// makes it a straight segment.
		float[] xs = { -250, -100, 100, 250 };
		string[] points = { "m_StartPoint", "m_StartControlPoint", "m_EndControlPoint", "m_EndPoint" };
		for (int i = 0; i < 4; i++)
		{
			TestGame.Set(bezier, points[i], RecipeStepTests.Anchor(points[i], new Vector3(xs[i], THREAD_Y, 0), curve.transform));
		}
		TestGame.Set(path, "m_Bezier", bezier);
		TestGame.Set(lace, "m_ThreadPath", path);
		// The controller on the lace's root holds its one lace and observes it.
		ThreadController controller = root.AddComponent<ThreadController>();
		TestGame.Set(controller, "m_ThreadingLaces", new List<ThreadingLace> { lace });
		controller.m_SubjectsList.Add(lace);
		return root;
	}

	/// <summary>
	/// The kebab, whose skewer is its threading lace.
	/// </summary>
	internal static GameObject KebabPrefab()
	{
		GameObject kebab = ToppingAndTransferTests.KebabPrefab();
		GameObject lace = ThreadingLacePrefab();
		// The lace prefab is built inactive and becomes an active child of the kebab, so it is
		// instantiated along with the kebab.
		lace.transform.SetParent(kebab.transform);
		lace.SetActive(true);
		return kebab;
	}

	internal static GameObject AtlasData(params string[] sprites)
	{
		GameObject data = new GameObject("AtlasData");
		// Each name becomes one SpriteData entry, in the order given.
		data.AddComponent<LandanoSpriteAtlasData>().SpriteDataList.AddRange(sprites.Select(sprite => new SpriteData { name = sprite }));
		return data;
	}

	private static BreadSlice BreadSlice(string name, Transform parent, Vector3 position)
	{
		BreadSlice slice = Child(name, parent, position).AddComponent<BreadSlice>();
		// Each piece is set into the field built from its name, for example "Bottom" into
		// m_BottomPiece, at the same position as the slice.
		foreach (string piece in new[] { "Bottom", "Left", "Right", "Top" })
		{
			GameObject pieceObject = Child(piece, slice.transform, position);
			pieceObject.AddComponent<MeshRenderer>();
			TestGame.Set(slice, "m_" + piece + "Piece", pieceObject.AddComponent<LandanoSprite>());
		}
		// Two masks that start hidden; the split test waits for the bottom slice's Mask1 to be
		// shown.
		LandanoSprite[] masks = new LandanoSprite[2];
		for (int i = 0; i < masks.Length; i++)
		{
			GameObject mask = Child("Mask" + (i + 1), slice.transform, position);
			mask.AddComponent<MeshRenderer>();
			masks[i] = mask.AddComponent<LandanoSprite>();
			masks[i].gameObject.SetActive(false);
		}
		TestGame.Set(slice, "m_Masks", masks);
		return slice;
	}

	/// <summary>
	/// Activates the object before the anchor is added, then sets its anchor type through
	/// reflection; the steps compare this type with "Bread", "Filling" or "CocktailPick".
	/// </summary>
	private static T AnchorOn<T>(GameObject anchorObject, string anchorType) where T : RecipeItemAnchor
	{
		anchorObject.SetActive(true);
		T anchor = anchorObject.AddComponent<T>();
		TestGame.Set(anchor, "m_AnchorType", anchorType);
		return anchor;
	}

	/// <summary>
	/// The sandwich: its bottom slice with an anchor for the bread and two for fillings; its top slice, hidden until it
	/// comes in 150 above, swiped down to 10 above; two cocktail pick anchors 120 apart, whose picks are dragged down
	/// from 200 to 130 above; and the fillings' edges drawn for the uncut sandwich.
	/// </summary>
	private static GameObject SandwichPrefab()
	{
		GameObject root = new GameObject("Sandwich");
		root.SetActive(false);
		Sandwich sandwich = root.AddComponent<Sandwich>();
		TestGame.Set(sandwich, "m_BottomBreadSlice", BreadSlice("BottomBread", root.transform, Vector3.zero));
		// The bread anchor is a 260 box around the sandwich's centre and uses the custom bread
		// anchor, while the fillings use the plain one.
		AnchorOn<CustomBreadRecipeItemAnchor>(TestGame.Box("BreadAnchor", Vector3.zero, new Vector3(260, 260, 1), root.transform), "Bread");
		AnchorOn<RecipeItemAnchor>(TestGame.Box("FillingLeft", FILLING_LEFT, new Vector3(100, 100, 1), root.transform), "Filling");
		AnchorOn<RecipeItemAnchor>(TestGame.Box("FillingRight", FILLING_RIGHT, new Vector3(100, 100, 1), root.transform), "Filling");

		Transform separated = RecipeStepTests.Anchor("TopBreadSeparated", TOP_BREAD_SEPARATED, root.transform);
		// Both slices have pieces named "Bottom", "Left", "Right" and "Top", so tests reach those
		// through Find on one slice instead of SandwichPart.
		BreadSlice top = BreadSlice("TopBread", root.transform, TOP_BREAD_SEPARATED);
		top.gameObject.SetActive(false);
		// The top slice's 260 box takes the swipe, and the assembling test asserts that it is
		// disabled once the slice is pressed on.
		top.gameObject.AddComponent<BoxCollider>().size = new Vector3(260, 260, 1);
		AssembleController assemble = top.gameObject.AddComponent<AssembleController>();
		TestGame.Set(assemble, "m_TopLayer", top.gameObject);
		TestGame.Set(assemble, "m_TopLayerSeparatedAnchor", separated.gameObject);
		TestGame.Set(assemble, "m_TopLayerAssembledAnchor", Child("TopBreadAssembled", root.transform, TOP_BREAD_ASSEMBLED));
		TestGame.Set(assemble, "m_TouchableObject", top.gameObject.AddComponent<BakingTouchableObject>());
		// The slice's touchable object is not draggable; the tests move it with a swipe.
		TestGame.Set(assemble.GetComponent<BakingTouchableObject>(), "m_IsDraggable", false);
		TestGame.Set(assemble, "m_AssemblingType", "Bread");
		TestGame.Set(sandwich, "m_TopBreadSlice", top);
		TestGame.Set(sandwich, "m_TopBreadSliceAnchor", separated);

		GameObject indent = Child("Indent", root.transform, Vector3.zero);
		indent.AddComponent<MeshRenderer>();
		foreach (string pick in new[] { "Top", "Bottom" })
		{
			// The top pick sits at x -60 and the bottom pick at 60, 120 apart.
			float x = pick == "Top" ? -60 : 60;
			GameObject pickObject = TestGame.Box("Pick" + pick, new Vector3(x, PICK_SEPARATED_Y, 0), new Vector3(60, 100, 1), root.transform);
			AnchorOn<RecipeItemAnchor>(pickObject, "CocktailPick");
			TestGame.Set(pickObject.AddComponent<BakingTouchableObject>(), "m_IsDraggable", false);
			CocktailPickAssembleController controller = pickObject.AddComponent<CocktailPickAssembleController>();
			TestGame.Set(controller, "m_HoverAnimation", pickObject.AddComponent<HoverAnimation>());
			// Each pick adds its own sprite to the one shared Indent object.
			TestGame.Set(controller, "m_IndentSprite", indent.AddComponent<LandanoSprite>());
			TestGame.Set(controller, "m_TopLayer", pickObject);
			TestGame.Set(controller, "m_TopLayerSeparatedAnchor", Child(pick + "Separated", root.transform, new Vector3(x, PICK_SEPARATED_Y, 0)));
			TestGame.Set(controller, "m_TopLayerAssembledAnchor", Child(pick + "Assembled", root.transform, new Vector3(x, PICK_ASSEMBLED_Y, 0)));
			TestGame.Set(controller, "m_DragSnapThreshold", 5f);
			TestGame.Set(controller, "m_AssemblingType", "CocktailPick");
			// The move type is a non-public enum nested in AssembleController, so it is found and
			// parsed through reflection; "DRAG" has to match one of its names.
			TestGame.Set(controller, "m_MoveType", Enum.Parse(typeof(AssembleController).GetNestedType("eMoveType", BindingFlags.NonPublic), "DRAG"));
			// Sets m_CocktailPickTop or m_CocktailPickBottom on the sandwich's picks.
			TestGame.Set(sandwich.CocktailPicks, "m_CocktailPick" + pick, pickObject);
		}
		// The split test asserts that FillingEdges is gone from the sandwich after the cut.
		TestGame.Set(sandwich, "m_DuplicatedContent", new List<GameObject> { Child("FillingEdges", root.transform, Vector3.zero) });
		return root;
	}
	#endregion

	#region Helpers
	private static string CurrentView
	{
		get { return FlowManager.Instance.CurrentViewNode.Key; }
	}

	private static Sandwich Sandwich
	{
		// Throws InvalidCastException if the recipe item named "Sandwich" is not a Sandwich.
		get { return (Sandwich)RecipeManager.Instance.GetRecipeItem("Sandwich"); }
	}

	private static T Step<T>() where T : RecipeStep
	{
		// The cast throws if the current step is of another type, so a call also checks which step
		// is running.
		return (T)RecipeManager.Instance.GetCurrentRecipeStep();
	}

	/// <summary>
	/// Where the tray's item of the id is now.
	/// </summary>
	internal static Vector3 TrayItem(string itemId)
	{
		BakingTrayController tray = Object.FindObjectOfType<BakingTrayController>();
		// Single throws if no container, or more than one, holds the id, so each tray item id has
		// to be unique.
		return tray.TrayDataController.m_ScrollItemController.ItemContainers.Select(container => container.GetComponent<ItemContainer>()).Single(container => container.m_ItemId == itemId).transform.position;
	}

	private static void DragFromTray(string itemId, Vector3 to)
	{
		RecipeStepTests.Drag(TrayItem(itemId), to);
		// Thirty frames let the drop settle, whether the item is placed or sent back to the tray.
		TestGame.RunFrames(30);
	}

	/// <summary>
	/// Taps each item of the tray, which goes onto the first free anchor, then the next button.
	/// </summary>
	private static void PlaceAndGoOn(params string[] itemIds)
	{
		foreach (string itemId in itemIds)
		{
			Vector2 item = RecipeStepTests.Screen(TrayItem(itemId));
			TestGame.Tap(item.x, item.y);
			TestGame.RunFrames(20);
		}
		RecipeStepTests.TapNext();
		TestGame.RunFrames(60);
	}

	/// <summary>
	/// Only a Began and an Ended touch are sent, with no frames or moves in between, so the gesture
	/// is read from its two ends.
	/// </summary>
	private static void Swipe(Vector3 from, Vector3 to)
	{
		Vector2 start = RecipeStepTests.Screen(from);
		Vector2 end = RecipeStepTests.Screen(to);
		TestGame.Touch(start.x, start.y, TouchPhase.Began);
		TestGame.Touch(end.x, end.y, TouchPhase.Ended);
	}

	private static Transform SandwichPart(string name)
	{
		// Searches inactive children too; Single requires the name to occur once among all of
		// them.
		return Sandwich.GetComponentsInChildren<Transform>(true).Single(part => part.name == name);
	}

	/// <summary>
	/// Opens the sandwich and goes through its steps up to the one of the view.
	/// </summary>
	private static void OpenSandwichAt(string view)
	{
		RecipeManager.Instance.LoadRecipe("Sandwich");
		TestGame.RunFrames(60);
		// The items placed at each anchor step in turn: white bread first, then ham and cheese.
		string[][] placedBySteps = { new[] { "WhiteBread" }, new[] { "Ham", "Cheese" } };
		// Stops as soon as the view is reached. "BREAD_ADD_TO_ANCHOR_STEP" places nothing, and
		// "BREAD_ASSEMBLING_STEP" places both groups.
		for (int step = 0; CurrentView != view && step < placedBySteps.Length; step++)
		{
			PlaceAndGoOn(placedBySteps[step]);
		}
		// Still short of the view after the fillings means the top slice has to be pressed on,
		// which leads to the cocktail pick step.
		if (CurrentView != view)
		{
			Swipe(DESSERT_POSITION + TOP_BREAD_SEPARATED, DESSERT_POSITION);
			TestGame.RunFrames(60);
		}
		Assert.Equal(view, CurrentView);
	}

	/// <summary>
	/// Buys the kebabs' pack (tests only) and opens the recipe at its threading step.
	/// </summary>
	private static void OpenKebabs()
	{
		((HashSet<string>)typeof(InAppStore).GetField("m_PurchasedProducts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InAppStore.Instance)).Add("YogurtFruitKebabs");
		// After the purchase the recipe opens at its threading step, as the kebab tests assert.
		RecipeManager.Instance.LoadRecipe("Kebabs");
		TestGame.RunFrames(60);
	}

	private static void Tap(Vector3 world)
	{
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Tap(screen.x, screen.y);
		TestGame.RunFrames(30);
	}

	private static void RunUntil(Func<bool> condition)
	{
		// Waits up to 300 frames, stopping early once the condition holds; the final assert fails
		// the test if it never does.
		for (int frame = 0; frame < 300 && !condition(); frame++)
		{
			TestGame.RunFrames(1);
		}
		Assert.True(condition());
	}

	/// <summary>
	/// Two taps on the heart pick of the tray: it goes onto both pick anchors.
	/// </summary>
	private static void SetHeartPicks()
	{
		// Both taps come before any frame runs; the picks test asserts that the second tap fills
		// the other pick anchor and makes the count 2.
		Vector2 pick = RecipeStepTests.Screen(TrayItem("HeartPick"));
		TestGame.Tap(pick.x, pick.y);
		TestGame.Tap(pick.x, pick.y);
		TestGame.RunFrames(20);
	}

	private static void DragPickDown(string pick)
	{
		// Drags at the pick's current x from its separated height to its assembled height. Only 2
		// frames follow, since the tests check positions right after.
		float x = SandwichPart(pick).position.x;
		RecipeStepTests.Drag(new Vector3(x, DESSERT_POSITION.y + PICK_SEPARATED_Y, 0), new Vector3(x, DESSERT_POSITION.y + PICK_ASSEMBLED_Y, 0));
		TestGame.RunFrames(2);
	}
	#endregion

	[Fact]
	public void ItemsDroppedOnFreeAnchorsStayThereAndCountAsAddedOneDroppedAwayGoesBackToTheTray()
	{
		OpenSandwichAt("BREAD_ADD_TO_ANCHOR_STEP");
		// The sandwich stands at the dessert anchor of the step view.
		Assert.Equal(DESSERT_POSITION, Sandwich.transform.position);
		PlaceAndGoOn("WhiteBread");
		Assert.StartsWith("WhiteBread", SandwichPart("BreadAnchor").GetChild(0).name);
		Assert.Equal("WhiteBreadTop", Sandwich.TopBreadSlice.Top.SpriteName);
		Assert.Equal("WhiteBreadMask0001", Sandwich.TopBreadSlice.GetBreadMask(1).GetComponent<LandanoSprite>().SpriteName);
		// The filling step is of the same step type as the bread step, and is told apart by its
		// nickname.
		BreadAddToAnchorRecipeStep filling = Step<BreadAddToAnchorRecipeStep>();
		Assert.Equal("Filling", filling.StepNickName);

		DragFromTray("Ham", DESSERT_POSITION + FILLING_LEFT);
		// Ham lands on the left anchor, and Cheese is dropped away from every anchor to check that
		// it comes back to its tray place.
		Vector3 cheese = TrayItem("Cheese");
		DragFromTray("Cheese", AWAY);
		Assert.Equal(cheese, TrayItem("Cheese"));
		// A tray item whose position turns NaN on a frame is put back where it last stood.
		Object.FindObjectsOfType<DraggableItemContainer>().Single(container => container.m_ItemId == "Cheese").transform.position = new Vector3(float.NaN, float.NaN, 0);
		TestGame.RunFrames(1);
		Assert.Equal(cheese, TrayItem("Cheese"));
		// Only the placed item counts as added, and the free right anchor stays empty.
		Assert.Equal(new[] { "Ham" }, filling.AddedItems.Keys);
		Assert.Equal(0, SandwichPart("FillingRight").childCount);
		AddToAnchorsStepView<BreadAddToAnchorRecipeStep> view = Object.FindObjectOfType<BreadAddToAnchorStepView>();
		// The next button stays hidden while only one of the two filling anchors is filled.
		Assert.False(view.m_NextButton.gameObject.activeSelf);

		// A drop 20 off the anchor's centre is still inside its 100 box, and the cheese is moved
		// to the anchor's centre.
		DragFromTray("Cheese", DESSERT_POSITION + FILLING_RIGHT + new Vector3(20, 20, 0));
		Assert.Equal(new[] { "Ham", "Cheese" }, filling.AddedItems.Keys);
		Assert.StartsWith("Ham", SandwichPart("FillingLeft").GetChild(0).name);
		Transform cheeseOnAnchor = SandwichPart("FillingRight").GetChild(0);
		Assert.StartsWith("Cheese", cheeseOnAnchor.name);
		Assert.Equal(DESSERT_POSITION + FILLING_RIGHT, cheeseOnAnchor.position);
		Assert.True(view.m_NextButton.gameObject.activeSelf);
	}

	[Fact]
	public void TheTopBreadSliceComesInAndASwipeDownPressesItOntoTheFillingsWhichEndsTheStep()
	{
		OpenSandwichAt("BREAD_ASSEMBLING_STEP");
		Transform top = Sandwich.TopBreadSlice.transform;
		// On entering the step the top slice stands 150 above the sandwich and the hint is
		// showing.
		Assert.Equal(DESSERT_POSITION + TOP_BREAD_SEPARATED, top.position);
		GameObject hint = Object.FindObjectOfType<BreadAssemblingStepView>().m_Hint.gameObject;
		Assert.True(hint.activeSelf);

		// A swipe of only 5 leaves the slice in place and the step running.
		Swipe(DESSERT_POSITION + TOP_BREAD_SEPARATED, DESSERT_POSITION + TOP_BREAD_SEPARATED + new Vector3(0, -5, 0));
		TestGame.RunFrames(30);
		Assert.Equal(DESSERT_POSITION + TOP_BREAD_SEPARATED, top.position);
		Assert.Equal("BREAD_ASSEMBLING_STEP", CurrentView);

		Swipe(DESSERT_POSITION + TOP_BREAD_SEPARATED, DESSERT_POSITION);
		// The hint hides when the swipe ends, before any frame runs.
		Assert.False(hint.activeSelf);
		TestGame.RunFrames(60);
		// After the frames the slice rests 10 above the sandwich, its collider is off, and the
		// flow moves on to the cocktail picks.
		Assert.Equal(DESSERT_POSITION + TOP_BREAD_ASSEMBLED, top.position);
		Assert.False(top.GetComponent<BoxCollider>().enabled);
		Assert.Equal("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP", CurrentView);
	}

	[Fact]
	public void TheTopBreadSliceIsSwipedOnAgainAfterGoingBackToTheFillingsAndBackFromTheCocktailPicks()
	{
		OpenSandwichAt("BREAD_ASSEMBLING_STEP");
		// Going back to the fillings hides the top slice, and the fillings have to be placed
		// again.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.False(Sandwich.TopBreadSlice.gameObject.activeSelf);
		PlaceAndGoOn("Ham", "Cheese");
		Swipe(DESSERT_POSITION + TOP_BREAD_SEPARATED, DESSERT_POSITION);
		TestGame.RunFrames(60);
		Assert.Equal("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP", CurrentView);

		// Going back from the cocktail picks shows the top slice again, so it can be swiped on
		// once more.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Swipe(DESSERT_POSITION + TOP_BREAD_SEPARATED, DESSERT_POSITION);
		TestGame.RunFrames(60);
		Assert.Equal("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP", CurrentView);
	}

	[Fact]
	public void CocktailPicksSetOnEveryAnchorArePushedDownOneAfterTheOtherAndTheLastEndsTheStep()
	{
		OpenSandwichAt("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP");
		SetHeartPicks();
		// Two taps on the tray's heart pick select it and count it twice, as a float.
		Assert.Equal("HeartPick", Step<AddToAnchorsAndAssembleRecipeStep>().SelectedItem);
		Assert.Equal(2f, Step<AddToAnchorsAndAssembleRecipeStep>().AddedItems["HeartPick"]);
		Transform top = SandwichPart("PickTop");
		Transform bottom = SandwichPart("PickBottom");
		// The bottom pick anchor holds the heart pick's art.
		Assert.StartsWith("HeartPick", bottom.GetChild(0).name);

		// Pushing one pick down moves only that pick and keeps the step running.
		DragPickDown("PickTop");
		Assert.Equal(DESSERT_POSITION.y + PICK_ASSEMBLED_Y, top.position.y);
		Assert.Equal(DESSERT_POSITION.y + PICK_SEPARATED_Y, bottom.position.y);
		Assert.Equal("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP", CurrentView);

		// Pushing the second pick down ends the step, and after 60 frames the split view is shown.
		DragPickDown("PickBottom");
		Assert.Equal(DESSERT_POSITION.y + PICK_ASSEMBLED_Y, bottom.position.y);
		TestGame.RunFrames(60);
		Assert.Equal("SANDWICH_SPLIT_STEP", CurrentView);
	}

	[Fact]
	public void TheSplitTakesTheSandwichAwayCutsItIntoItsBottomQuarterAndBringsItBackAndItsPayoffFollows()
	{
		OpenSandwichAt("ADD_TO_ANCHORS_AND_ASSEMBLE_STEP");
		SetHeartPicks();
		DragPickDown("PickTop");
		DragPickDown("PickBottom");
		// The split step is reached by the same pick gestures as in the picks test.
		RunUntil(() => CurrentView == "SANDWICH_SPLIT_STEP");
		Sandwich sandwich = Sandwich;
		GameObject mask = SandwichPart("BottomBread").Find("Mask1").gameObject;
		GameObject topPick = sandwich.CocktailPicks.CocktailPickTop;
		Assert.False(mask.activeSelf);

		// The bottom slice's first mask showing marks the cut. By then the sandwich is past x
		// -850, the top slice has lost its Left piece but kept its Bottom one, and the top pick
		// and the filling edges are gone.
		RunUntil(() => mask.activeSelf);
		Assert.True(sandwich.transform.position.x < -850f);
		Assert.True(SandwichPart("TopBread").Find("Left") == null);
		// Unity's equality makes a destroyed object compare equal to null.
		Assert.True(topPick == null);
		Assert.True(sandwich.transform.Find("FillingEdges") == null);
		Assert.True(sandwich.TopBreadSlice.Bottom != null);
		// The remaining pick is turned to 15 degrees, compared to 3 decimal places.
		Assert.Equal(15f, sandwich.CocktailPicks.CocktailPickBottom.transform.localEulerAngles.z, 3);
		Assert.Equal("SANDWICH_SPLIT_STEP", CurrentView);

		// The split ends by itself, and the reveal payoff step follows.
		RunUntil(() => CurrentView == "REVEAL_PAYOFF_STEP");
		Assert.Equal("RevealPayoff", RecipeManager.Instance.GetCurrentRecipeStep().StepNickName);
	}

	[Fact]
	public void FruitsDraggedOntoTheThreadPathAreThreadedInTheOrderTheyLieAndOneDroppedOffItIsNot()
	{
		OpenKebabs();
		Assert.Equal("THREADING_STEP", CurrentView);
		ThreadingLace lace = Object.FindObjectOfType<ThreadingLace>();

		// Strawberry is dropped on the path at x 0 and Banana at x 100, 20 above it but inside the
		// 80 high collider.
		DragFromTray("Strawberry", new Vector3(0, THREAD_Y, 0));
		DragFromTray("Banana", new Vector3(100, THREAD_Y + 20, 0));
		TestGame.RunFrames(60);
		// Both are threaded in left to right order, become children of the lace, and the banana is
		// moved down onto THREAD_Y.
		Assert.Equal(new[] { "Strawberry", "Banana" }, lace.ThreadableObjectsList.Select(threaded => threaded.ItemId));
		Assert.True(lace.ThreadableObjectsList.All(threaded => threaded.transform.parent == lace.transform));
		Assert.Equal(THREAD_Y, lace.ThreadableObjectsList[1].transform.position.y, 3);
		Assert.True(lace.ThreadableObjectsList[0].transform.position.x < lace.ThreadableObjectsList[1].transform.position.x);

		// Grapes dropped 200 below the path are not threaded, and exactly one Grapes object
		// remains in the scene.
		DragFromTray("Grapes", new Vector3(0, -100, 0));
		Assert.Equal(2, lace.NumThreadableObjects);
		Assert.Single(Object.FindObjectsOfType<ThreadableObject>(), threadable => threadable.ItemId == "Grapes");

		// The thread path moved by an offset is sampled at its new place.
		CubicBezierCurve bezier = Object.FindObjectOfType<ThreadPath>().Bezier;
		// SetPosition moves the curve by (0, 50, 0), so the start sample at t = 0 moves by the
		// same offset.
		Vector3 start = bezier.PositionOnBezier(0f);
		bezier.SetPosition(new Vector3(0, 50, 0));
		Assert.Equal(start + new Vector3(0, 50, 0), bezier.PositionOnBezier(0f));
	}

	[Fact]
	public void ANewFruitDroppedOffTheSkewerLeavesTheThreadedFruitOfItsKindInTheStepsItemsAndAThreadedOneDraggedOffLeavesThem()
	{
		OpenKebabs();
		ThreadingLace lace = Object.FindObjectOfType<ThreadingLace>();
		// Strawberry at x -100 and Banana at x 100, both on the path.
		DragFromTray("Strawberry", new Vector3(-100, THREAD_Y, 0));
		DragFromTray("Banana", new Vector3(100, THREAD_Y, 0));

		// A second banana dropped off the path changes neither the threaded list nor the step's
		// added items.
		DragFromTray("Banana", new Vector3(0, -100, 0));
		Assert.Equal(new[] { "Strawberry", "Banana" }, lace.ThreadableObjectsList.Select(piece => piece.ItemId));
		Assert.Equal(new[] { "Banana", "Strawberry" }, Step<EmptyRecipeStep>().AddedItems.Keys.OrderBy(item => item));
		// What the dip step writes to disk.
		RecipeManager.Instance.SaveItemsToDisk();
		Assert.Equal(new[] { "Banana", "Strawberry" }, RecipeManager.Instance.GetItemsFromStep("Kebabs", "Threading").OrderBy(item => item));

		// Dragging the threaded banana, at index 1 of the list, off the path removes it from the
		// added items.
		RecipeStepTests.Drag(lace.ThreadableObjectsList[1].transform.position, new Vector3(0, -100, 0));
		TestGame.RunFrames(30);
		Assert.Equal(new[] { "Strawberry" }, Step<EmptyRecipeStep>().AddedItems.Keys);
	}

	[Fact]
	public void BackIntoTheThreadingStepTheKebabIsAtItsFirstPlaceWithAnEmptyLaceAndNextShowsOnlyWhileAFruitIsOn()
	{
		// This test goes on to the add ingredients step, so that step's scene and the fruit bowl
		// prefab are registered first.
		TestGame.BuildViewScene("AddIngredientsStep", RecipeStepTests.BuildAddIngredientsStepScene);
		Resources.AddPrefab("Bowl/FruitBowl", ToppingAndTransferTests.BowlPrefab("FruitBowl"));
		OpenKebabs();
		// The kebab's first place, compared with its place after coming back.
		Vector3 place = RecipeManager.Instance.DessertsInRecipe["Kebab"].transform.position;
		DragFromTray("Banana", new Vector3(0, THREAD_Y, 0));
		RecipeStepTests.TapNext();
		TestGame.RunFrames(60);
		Assert.Equal("ADD_INGREDIENTS_STEP", CurrentView);

		// Going back empties the lace and the step's items and hides the next button, and the
		// kebab returns to its first place.
		RecipeStepTests.NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.Equal("THREADING_STEP", CurrentView);
		RecipeItem kebab = RecipeManager.Instance.DessertsInRecipe["Kebab"];
		Assert.Equal(place, kebab.transform.position);
		ThreadingLace lace = kebab.GetComponentInChildren<ThreadingLace>();
		Assert.Empty(lace.ThreadableObjectsList);
		Assert.Empty(Step<EmptyRecipeStep>().AddedItems);
		GameObject next = Object.FindObjectOfType<EmptyStepView>().m_NextButton.gameObject;
		Assert.False(next.activeSelf);

		// Threading a fruit shows the next button, and dragging that fruit off again hides it.
		DragFromTray("Strawberry", new Vector3(0, THREAD_Y, 0));
		Assert.True(next.activeSelf);
		Assert.Equal(new[] { "Strawberry" }, Step<EmptyRecipeStep>().AddedItems.Keys);
		RecipeStepTests.Drag(lace.ThreadableObjectsList[0].transform.position, new Vector3(0, -100, 0));
		TestGame.RunFrames(30);
		Assert.Empty(lace.ThreadableObjectsList);
		Assert.False(next.activeSelf);
	}

	[Fact]
	public void APauseButtonTapOpensThePausePopupOverTheStepWithTheRecipesOrderAndResumeGoesBack()
	{
		// Packs and dynamic orders are set up first, because the pause popup shows the recipe's
		// special order.
		PackDefinition.Instance.Initialize();
		DynamicOrderManager.Instance.Initialize();
		OpenSandwichAt("BREAD_ADD_TO_ANCHOR_STEP");
		Tap(PAUSE_BUTTON);
		Assert.Equal("PAUSE_POPUP", CurrentView);
		// The popup opens over the step, which stays on the flow stack.
		Assert.True(FlowManager.Instance.IsViewOnTheStack("BREAD_ADD_TO_ANCHOR_STEP"));
		SpecialOrderItemPause order = Object.FindObjectOfType<SpecialOrderItemPause>();
		// The order shown is the last special order held for the sandwich, and the first container
		// holds its second request.
		SpecialOrder sandwichOrder = SpecialOrderManager.Instance.SpecialOrders.Last(held => held.Recipe == "Sandwich");
		Assert.Same(sandwichOrder.Requests[1], order.m_RequestContainers[0].Request);

		// Resume returns to the step and leaves the game unpaused.
		Tap(RESUME_BUTTON);
		Assert.Equal("BREAD_ADD_TO_ANCHOR_STEP", CurrentView);
		Assert.False(PauseManager.Instance.IsPaused);
	}

	[Fact]
	public void BackFromTheFillingsThroughThePausePopupFreesTheAnchorsSoAnotherBreadCanBePlaced()
	{
		OpenSandwichAt("BREAD_ADD_TO_ANCHOR_STEP");
		PlaceAndGoOn("WhiteBread");
		// A ham is placed on a filling anchor before going back, so the test can check that going
		// back empties that anchor.
		Vector2 ham = RecipeStepTests.Screen(TrayItem("Ham"));
		TestGame.Tap(ham.x, ham.y);
		TestGame.RunFrames(20);
		Tap(PAUSE_BUTTON);
		Tap(PREVIOUS_BUTTON);
		TestGame.RunFrames(60);
		// Back at the bread step, a new bread is placed alone: one child on the bread anchor, no
		// filling left, and the next button shown.
		Assert.Equal("Bread", Step<BreadAddToAnchorRecipeStep>().StepNickName);

		Vector2 bread = RecipeStepTests.Screen(TrayItem("BrownBread"));
		TestGame.Tap(bread.x, bread.y);
		TestGame.RunFrames(20);
		Assert.True(Object.FindObjectOfType<BreadAddToAnchorStepView>().m_NextButton.gameObject.activeSelf);
		Assert.Equal(new[] { "BrownBread" }, Step<BreadAddToAnchorRecipeStep>().AddedItems.Keys);
		Assert.StartsWith("BrownBread", SandwichPart("BreadAnchor").GetChild(0).name);
		Assert.Equal(1, SandwichPart("BreadAnchor").childCount);
		Assert.Equal(0, SandwichPart("FillingLeft").childCount);
	}

	[Fact]
	public void TheFruitsThreadedAreOnTheKebabThatIsDippedInTheirOrderAndSavedForTheSchoolYard()
	{
		// This test reaches the dipping step, so that scene and the fruit bowl prefab are
		// registered first.
		TestGame.BuildViewScene("DippingStep", ToppingAndTransferTests.BuildDippingStepScene);
		Resources.AddPrefab("Bowl/FruitBowl", ToppingAndTransferTests.BowlPrefab("FruitBowl"));
		OpenKebabs();
		GameObject next = Object.FindObjectOfType<EmptyStepView>().m_NextButton.gameObject;
		Assert.False(next.activeSelf);

		// Banana at x -100 and Strawberry at x 100, so the banana comes first on the lace; the
		// next button shows after the first fruit.
		DragFromTray("Banana", new Vector3(-100, THREAD_Y, 0));
		Assert.True(next.activeSelf);
		DragFromTray("Strawberry", new Vector3(100, THREAD_Y, 0));
		RecipeStepTests.TapNext();
		// The fruit bowl's and freezer's steps, whose scenes are not built, go on through the recipe manager.
		for (TestGame.RunFrames(60); CurrentView != "DIPPING_STEP"; TestGame.RunFrames(60))
		{
			RecipeManager.Instance.GoToNextStep();
		}
		Dessert kebab = RecipeManager.Instance.DessertsInRecipe["Kebab"] as Dessert;
		// Drags the kebab to 50 above the fruit bowl, which dips it.
		RecipeStepTests.Drag(kebab.transform.position, RecipeManager.Instance.BowlsInRecipe["FruitBowl"].transform.position + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.True(kebab.IsDipped());
		// The dipped kebab keeps its fruits in their threaded order, and the saved items of the
		// threading step hold both names.
		Assert.Equal(new[] { "Banana", "Strawberry" }, kebab.GetComponentInChildren<ThreadingLace>(true).ThreadableObjectsList.Select(piece => piece.ItemId));
		Assert.Equal(new[] { "Banana", "Strawberry" }, RecipeManager.Instance.GetItemsFromStep("Kebabs", "Threading").OrderBy(item => item));
	}
}
