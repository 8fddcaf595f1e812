/*
 * Tests for the main menu's cafeteria scene, which is built by hand, reached by launching the
 * flow, and driven with taps and frame runs. The constructor registers BuildCafeteria as the
 * builder of the "MainMenu" view scene. Each time the flow loads that scene, a fresh Cafeteria is
 * appended to m_Cafeterias, and the tests read the newest one with Last(). Each test registers the
 * prefabs it needs (gift card, lunch box, special order panel) with Resources.AddPrefab before the
 * code that loads them runs. Assertions check the context's current state, the camera, the cards'
 * locks and gifts, and the special orders held by SpecialOrderManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The cafeteria (the main menu's scene): its states run by their context, the recipe cards, the zooms, the
/// requirement reveal, grabbing the lunch box, and the special order panel. The enter state begins the state that
/// fits the way the cafeteria was reached.
/// </summary>
public class CafeteriaTests
{
	/// <summary>
	/// Handles to the parts of one built scene that the tests check. Cards and Locks are keyed by
	/// recipe name.
	/// </summary>
	internal sealed class Cafeteria
	{
		public CafeteriaView View;
		public CafeteriaContext Context;
		public Dictionary<string, RecipeCardButton> Cards = new Dictionary<string, RecipeCardButton>();
		public Dictionary<string, GameObject> Locks = new Dictionary<string, GameObject>();
		public GameObject FoodObjects;
		public GameObject Window;
		public GameObject Counter;
		public GameObject Hand;
		public SpecialOrderToughtBubble Bubble;
	}

	/// <summary>
	/// Holds one entry per build of the MainMenu scene. A scene loaded again, such as on return
	/// from a recipe, adds a new entry, so the current scene is always Last().
	/// </summary>
	private readonly List<Cafeteria> m_Cafeterias = new List<Cafeteria>();

	public CafeteriaTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		PackDefinition.Instance.Initialize();
		DynamicOrderManager.Instance.Initialize();
		// The callback runs each time the flow loads the MainMenu scene, not here. Configuration,
		// packs and dynamic orders are initialized first, so the orders already exist when the
		// cards are built.
		TestGame.BuildViewScene("MainMenu", () => m_Cafeterias.Add(BuildCafeteria()));
		Resources.AddPrefab("Prefabs/Cafeteria/GiftBoxCard", SchoolYardTests.GiftCardPrefab());
	}

	[Fact]
	public void ATapOnAnUnlockedCardRevealsItsOrderThenLoadsItsRecipeAndOpensItsFirstStep()
	{
		// A first start: the configuration that ships with the game gives the free soup's card its reward's gift.
		Cafeteria cafeteria = OpenCafeteria();
		Assert.NotNull(cafeteria.Cards["Soup"].GetComponentInChildren<HKGiftBox>());
		Assert.Null(cafeteria.Cards["Kebabs"].GetComponentInChildren<HKGiftBox>());
		Assert.True(cafeteria.Cards["Soup"].GetComponentInChildren<Animation>().IsPlaying("PlateHover"));
		Assert.False(cafeteria.Cards["Kebabs"].GetComponentInChildren<Animation>().IsPlaying("PlateHover"));

		// The cards sit at world x -600, -300, 0 and 300, so a tap at the screen's centre lands on
		// the soup card at x 0.
		TestGame.Tap(512, 384);
		TestGame.RunFrames(2);
		Assert.IsType<CafeteriaZoom>(cafeteria.Context.CurrentState);
		Assert.Equal("Soup", cafeteria.Context.SelectedFood);
		// Once the card is selected, its collider is off, so a second tap cannot select it again.
		Assert.False(cafeteria.Cards["Soup"].GetComponent<BoxCollider>().enabled);

		TestGame.RunFrames(20);
		Assert.IsType<CafeteriaEmptyState>(cafeteria.Context.CurrentState);
		Assert.True(cafeteria.Bubble.gameObject.activeSelf);
		SpecialOrder order = SpecialOrderManager.Instance.SpecialOrders.Single(held => held.Recipe == "Soup");
		// The bubble shows every request except the first one, which is the order's "Recipe"
		// request.
		Assert.Equal(order.Requests.Skip(1).Select(request => request.RequestValue), ShownRequests(cafeteria.Bubble));

		// After the reveal the context holds no state, and the soup recipe has been loaded on its
		// first step.
		TestGame.RunFrames(70);
		Assert.Null(cafeteria.Context.CurrentState);
		Assert.Equal("Soup", RecipeManager.Instance.Recipe.RecipeName);
		Assert.Equal("EMPTY_STEP", FlowManager.Instance.CurrentViewNode.Key);
	}

	[Fact]
	public void ATapOnALockedCardOpensTheStoreForItsPackAndTheCardStaysLockedUntilThePackIsBought()
	{
		Cafeteria cafeteria = OpenCafeteria();
		Assert.True(cafeteria.Locks["Kebabs"].activeSelf);
		Assert.False(cafeteria.Locks["Soup"].activeSelf);

		// The kebabs card is at world x -300. Its position is turned into a screen point so the
		// tap hits it.
		Vector2 kebabs = RecipeStepTests.Screen(cafeteria.Cards["Kebabs"].transform.position);
		TestGame.Tap(kebabs.x, kebabs.y);
		TestGame.RunFrames(3);
		Assert.Equal("STORE", FlowManager.Instance.CurrentViewNode.Key);
		Assert.IsType<CafeteriaRecipeCardSelectionState>(cafeteria.Context.CurrentState);
		// A tap on a locked card opens the store but leaves the selection empty.
		Assert.Null(cafeteria.Context.SelectedFood);

		FlowManager.Instance.TriggerAction("CLOSE");
		TestGame.RunFrames(2);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.True(cafeteria.Locks["Kebabs"].activeSelf);

		// The store is reopened. The pack's product is then written straight into the store's
		// private set of purchased products.
		FlowManager.Instance.TriggerAction("GO_TO_STORE", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		TestGame.RunFrames(2);
		((HashSet<string>)typeof(InAppStore).GetField("m_PurchasedProducts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InAppStore.Instance)).Add("YogurtFruitKebabs");
		// The lock is checked only after the store closes, and then it is hidden.
		FlowManager.Instance.TriggerAction("CLOSE");
		TestGame.RunFrames(2);
		Assert.False(cafeteria.Locks["Kebabs"].activeSelf);
	}

	[Fact]
	public void AWalkInFromTheClassroomZoomsInOnTheCardsAndACardTapZoomsOutToItsOrder()
	{
		FlowManager.Instance.Launch("XML/Flow", "SCHOOL_YARD", false);
		TestGame.RunFrames(2);
		Cafeteria cafeteria = m_Cafeterias.Last();
		Camera camera = CameraManager.Instance.MainCamera;
		Assert.IsType<CafeteriaEnterFromClassroomState>(cafeteria.Context.CurrentState);
		TestGame.RunFrames(31);
		Assert.IsType<CafeteriaZoom>(cafeteria.Context.CurrentState);

		TestGame.RunFrames(7);
		Assert.InRange(camera.orthographicSize, 193f, 383f);
		TestGame.RunFrames(20);
		Assert.IsType<CafeteriaRecipeCardSelectionState>(cafeteria.Context.CurrentState);
		Assert.Equal(192f, camera.orthographicSize);
		Assert.Equal(new Vector3(0, 0, -500), camera.transform.position);

		TestGame.Tap(512, 384);
		TestGame.RunFrames(20);
		Assert.IsType<CafeteriaEmptyState>(cafeteria.Context.CurrentState);
		Assert.Equal(288f, camera.orthographicSize);
		Assert.Equal(new Vector3(0, 60, -500), camera.transform.position);
	}

	[Fact]
	public void AFinishedRecipeCountsAsMadeAndTheLunchBoxMadeIsGrabbedOnTheWayToTheSchoolYard()
	{
		// A 4 x 2 surface of eight black pixels is saved as Lunchbox2's photo. Pixel (3, 1) of the
		// lunch box shown later must therefore be black.
		Texture2D surface = new Texture2D(4, 2);
		surface.SetPixels(Enumerable.Repeat(Color.black, 8).ToArray());
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery("Lunchbox2", new Texture2D(4, 2), surface, new Texture2D(4, 2), new Texture2D(4, 2), new Texture2D(4, 2));
		OpenCafeteria();
		// The prefab is registered before the recipe exits, because the lunch box is looked up
		// when the grab state starts.
		Resources.AddPrefab("Prefabs/Cafeteria/Lunchbox2", LunchboxPrefab());
		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(3);

		RecipeManager.Instance.ExitRecipe();
		TestGame.RunFrames(3);
		Cafeteria cafeteria = m_Cafeterias.Last();
		Assert.Same(cafeteria.View, FlowManager.Instance.CurrentView);
		Assert.False(cafeteria.FoodObjects.activeSelf);
		Assert.False(cafeteria.Window.activeSelf);
		// A fresh Recipe read from the soup's XML no longer reports a first-time experience, which
		// shows that finishing the recipe was recorded.
		Assert.False(new Recipe("Soup", "XML/Recipes/Soup").IsFirstTimeUserExperience);

		Assert.IsType<GrabLunchboxState>(cafeteria.Context.CurrentState);
		HKLunchbox lunchbox = cafeteria.Counter.GetComponentInChildren<HKLunchbox>();
		Assert.Equal(Color.black, ((Texture2D)lunchbox.GetComponent<MeshRenderer>().material.mainTexture).GetPixel(3, 1));
		TestGame.RunFrames(30);
		// Thirty frames into the grab, the lunch box has been moved from the counter into the
		// hand. Ten frames later it is hidden, and after 25 more the flow has left for
		// SCHOOL_YARD.
		Assert.Same(cafeteria.Hand.transform, lunchbox.transform.parent);
		TestGame.RunFrames(10);
		Assert.False(lunchbox.gameObject.activeSelf);

		TestGame.RunFrames(25);
		Assert.Equal("SCHOOL_YARD", FlowManager.Instance.LastActiveViewKey);
	}

	[Fact]
	public void ARecipeQuitFromItsStepReturnsToTheCardsWithItsOrdersRequestsResetAndTheRecipeUnloaded()
	{
		// A builder for the EmptyStep scene is registered so that the soup's first step has a view
		// to load.
		TestGame.BuildViewScene("EmptyStep", RecipeStepTests.BuildEmptyStepScene);
		OpenCafeteria();
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", SpecialOrderPanelPrefab());
		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(30);
		SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
		// Every request is marked done, so the check below shows that quitting resets them.
		order.Requests.ForEach(request => request.IsAccomplished = true);

		RecipeStepTests.NavigateFromPausePopup("QUIT_STEP");

		Cafeteria cafeteria = m_Cafeterias.Last();
		Assert.Same(cafeteria.View, FlowManager.Instance.CurrentView);
		Assert.IsType<CafeteriaRecipeCardSelectionState>(cafeteria.Context.CurrentState);
		// The return is flagged as made from the in-game home button.
		Assert.True(cafeteria.Context.InGameHomeButton);
		Assert.All(order.Requests, request => Assert.False(request.IsAccomplished));
		Assert.Null(RecipeManager.Instance.Recipe);
	}

	[Fact]
	public void TheSpecialOrderPanelShowsTheOrderOfTheRecipeMadeAndTheCafeteriaUnloadsIt()
	{
		OpenCafeteria();
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", SpecialOrderPanelPrefab());
		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(3);

		SpecialOrderUI panel = SpecialOrderUIController.Instance.SpecialOrderUI;
		SpecialOrderItem item = panel.GetComponentInChildren<SpecialOrderItem>(true);
		// The reminder's frame stays hidden until the panel's intro plays.
		Assert.False(item.m_RequestContainerSize.gameObject.activeSelf);
		panel.PlayIntro(2);
		TestGame.RunFrames(30);

		SpecialOrder order = SpecialOrderManager.Instance.SpecialOrders.Single(held => held.Recipe == "Soup");
		Assert.True(item.m_RequestContainerSize.gameObject.activeSelf);
		// The order's first request, its "Recipe" one, counts as accomplished once the recipe is
		// being made.
		Assert.True(order.Requests[0].IsAccomplished);
		Assert.Equal(1, panel.ItemCount);
		Assert.Equal(order.Requests.Skip(1).Select(request => request.RequestValue), ShownRequests(item));

		RecipeManager.Instance.ExitRecipe(true);
		TestGame.RunFrames(3);
		// Unity's overloaded == is true for a destroyed object, while the C# reference itself
		// stays non-null, so Assert.Null would not detect the destroyed panel.
		Assert.True(panel == null);
	}

	#region Scene
	/// <summary>
	/// Launches the flow at MAIN_MENU and runs two frames so the scene builder has run. Returns the
	/// cafeteria it built.
	/// </summary>
	private Cafeteria OpenCafeteria()
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		return m_Cafeterias.Last();
	}

	/// <summary>
	/// Returns the sprite names of the active containers, in container order. Hidden containers are
	/// skipped, so the result has as many entries as requests shown.
	/// </summary>
	private static IEnumerable<string> ShownRequests(SpecialOrderItem item)
	{
		return item.m_RequestContainers.Where(container => container.gameObject.activeSelf).Select(container => container.GetComponentInChildren<LandanoSprite>().SpriteName);
	}

	/// <summary>
	/// The cafeteria as its scene holds it: the view, NorleRia's animator, the order's thought bubble, the four
	/// recipe cards (Soup at the centre, Kebabs to its left) with their gift boxes and the context with its states.
	/// </summary>
	internal static Cafeteria BuildCafeteria()
	{
		Cafeteria scene = new Cafeteria();
		GameObject root = new GameObject("Cafeteria");
		// The root stays inactive while the scene is built, so the components' Awake and OnEnable
		// wait for the SetActive(true) at the end, when every field is set.
		root.SetActive(false);
		scene.View = root.AddComponent<CafeteriaView>();
		scene.FoodObjects = Child("FoodObjects", root);
		scene.Window = Child("Window", root);
		TestGame.Set(scene.View, "m_FoodObjects", scene.FoodObjects);
		TestGame.Set(scene.View, "m_Window", scene.Window);

		GameObject norleRia = Child("NorleRia", root);
		// The clip lengths are in seconds. GrabLunchAndGo runs for 2 s.
		HKAnimator animator = Animator(norleRia, ("idle_zoom", 1f), ("WalkIn", 1f), ("GrabLunchAndGo", 2f));
		scene.Hand = Child("Hand", norleRia);
		scene.Counter = Child("Counter", root);
		scene.Bubble = Bubble(root);

		GameObject contextObject = Child("Context", root);
		scene.Context = contextObject.AddComponent<CafeteriaContext>();
		scene.Context.m_Animation = animator;
		TestGame.Set(scene.Context, "m_ToughtBubble", scene.Bubble);
		scene.View.m_Context = scene.Context;

		CafeteriaRecipeCardSelectionState selection = State<CafeteriaRecipeCardSelectionState>(contextObject, "RECIPECARDSELECTION_STATE");
		// With the pre-increment, the four cards land at x -600, -300, 0 and 300: Sandwich,
		// Kebabs, Soup and Cupcake.
		float x = -900;
		foreach (string recipe in new[] { "Sandwich", "Kebabs", "Soup", "Cupcake" })
		{
			GameObject card = TestGame.Box(recipe + "Card", new Vector3(x += 300, 0, 0), new Vector3(200, 300, 1), root.transform);
			scene.Cards[recipe] = card.AddComponent<RecipeCardButton>();
			scene.Cards[recipe].m_RecipeName = recipe;
			Animation plate = Child("Plate", card).AddComponent<Animation>();
			plate.wrapMode = WrapMode.Loop;
			AddClips(plate, ("Stop", 0.1f), ("PlateHover", 1f));
			LockedMenuItems cardLock = card.AddComponent<LockedMenuItems>();
			cardLock.m_RecipeName = recipe;
			// The chained assignment stores the same lock icon in the card's lock and in Locks,
			// which the tests read.
			cardLock.m_LockIcon = scene.Locks[recipe] = Child("Lock", card);
			GiftSetter gift = card.AddComponent<GiftSetter>();
			TestGame.Set(gift, "m_FoodName", recipe);
			TestGame.Set(gift, "m_GiftBoxAnchor", Child("GiftAnchor", card));
			scene.View.m_LockedMenuItems.Add(cardLock);
			selection.m_SubjectsList.Add(scene.Cards[recipe]);
			TestGame.Set(selection, "m_" + recipe + "Button", scene.Cards[recipe]);
			// The card is activated, but it stays inactive in the hierarchy until the root is
			// activated.
			card.SetActive(true);
		}
		TestGame.Set(selection, "m_MainMenuUIController", Child("Menu", root).AddComponent<MainMenuUIController>());

		CafeteriaZoom zoom = State<CafeteriaZoom>(contextObject, "ZOOM_STATE");
		// The selection target must be added first, because the enter state is given
		// m_ZoomTargets[0]'s location.
		zoom.m_ZoomTargets.Add(ZoomTarget("Selection", 192, Vector3.zero, "RECIPECARDSELECTION_STATE", root));
		TestGame.Set(State<CafeteriaEnterState>(contextObject, "ENTER_STATE"), "m_ZoomLocation", zoom.m_ZoomTargets[0].m_TargetLocation);
		// The second target zooms to size 288 at (0, 60), then hands over to the requirement
		// reveal.
		zoom.m_ZoomTargets.Add(ZoomTarget("Done", 288, new Vector3(0, 60, 0), "REQUIREMENTREVEAL_STATE", root));
		// The ids given here are the same strings that the zoom targets name as their next state.
		State<CafeteriaEnterFromClassroomState>(contextObject, "ENTERFROMCLASSROOM_STATE");
		State<CafeteriaRequirementRevealState>(contextObject, "REQUIREMENTREVEAL_STATE");
		State<CafeteriaEmptyState>(contextObject, "EMPTY_STATE");
		State<CafeteriaExitState>(contextObject, "EXIT_STATE");
		GrabLunchboxState grab = State<GrabLunchboxState>(contextObject, "GRABLUNCHBOX_STATE");
		TestGame.Set(grab, "m_CounterAnchor", scene.Counter);
		TestGame.Set(grab, "m_LunchboxAnchor", scene.Hand);
		TestGame.Set(grab, "m_ArmAnchor", Child("Arm", norleRia));

		root.SetActive(true);
		return scene;
	}

	/// <summary>
	/// An order's thought bubble: the anchors of the requests of orders of one, two and three requests, a separator
	/// and two request containers.
	/// </summary>
	internal static SpecialOrderToughtBubble Bubble(GameObject parent)
	{
		SpecialOrderToughtBubble bubble = Child("Bubble", parent).AddComponent<SpecialOrderToughtBubble>();
		List<GameObject> anchorSets = new List<GameObject>();
		// Anchor set i holds i anchors, 40 units apart, so the three sets hold 0, 1 and 2 anchors.
		for (int i = 0; i < 3; i++)
		{
			anchorSets.Add(Child("Anchors" + i, bubble.gameObject));
			for (int j = 0; j < i; j++)
			{
				Child("Anchor" + j, anchorSets[i]).transform.localPosition = new Vector3(40 * j, 0, 0);
			}
		}
		TestGame.Set(bubble, "m_ItemRewardAnchors", anchorSets);
		GameObject plus = Child("Plus", bubble.gameObject);
		plus.AddComponent<TextMesh>();
		TestGame.Set(bubble, "m_RequestSeparators", new List<GameObject> { plus });
		// The bubble gets two request containers and the panel's reminder gets three.
		AddRequestContainers(bubble, 2);
		return bubble;
	}

	/// <summary>
	/// The special order reminder panel's prefab: NorleRia with her bubble animations, and a reminder of three
	/// request containers.
	/// </summary>
	private static GameObject SpecialOrderPanelPrefab()
	{
		GameObject prefab = new GameObject("SpecialOrderUI");
		prefab.SetActive(false);
		SpecialOrderUI panel = prefab.AddComponent<SpecialOrderUI>();
		TestGame.Set(panel, "m_HelloKitty", Animator(Child("NorleRia", prefab), ("IN", 0.5f), ("Bubble In", 0.3f), ("Bubble Out", 0.3f), ("out", 0.5f)));
		TestGame.Set(panel, "m_AnchorForItems", Child("ItemAnchor", prefab));
		SpecialOrderItemReminder reminder = Child("Reminder", prefab).AddComponent<SpecialOrderItemReminder>();
		// This frame is the object whose active state the panel test checks before and after the
		// intro.
		reminder.m_RequestContainerSize = Child("Frame", reminder.gameObject).transform;
		AddRequestContainers(reminder, 3);
		TestGame.Set(panel, "m_SpecialOrderItem", reminder);
		return prefab;
	}

	/// <summary>
	/// Builds an inactive Lunchbox2 prefab. The surface renderer is on the root, and the grab test
	/// reads its texture; the stickers renderer is on a child.
	/// </summary>
	internal static GameObject LunchboxPrefab()
	{
		GameObject prefab = new GameObject("Lunchbox2");
		prefab.SetActive(false);
		HKLunchbox lunchbox = prefab.AddComponent<HKLunchbox>();
		TestGame.Set(lunchbox, "m_SurfaceRenderer", prefab.AddComponent<MeshRenderer>());
		TestGame.Set(lunchbox, "m_StickersRenderer", Child("Stickers", prefab).AddComponent<MeshRenderer>());
		return prefab;
	}

	/// <summary>
	/// Adds count containers, each with an icon sprite, in index order. ShownRequests reads them in
	/// that same order.
	/// </summary>
	internal static void AddRequestContainers(SpecialOrderItem item, int count)
	{
		for (int i = 0; i < count; i++)
		{
			LunchboxSpecialOrderRequestItem container = Child("Request" + i, item.gameObject).AddComponent<LunchboxSpecialOrderRequestItem>();
			TestGame.Set(container, "m_RequestIcon", Child("Icon", container.gameObject).AddComponent<LandanoSprite>());
			item.m_RequestContainers.Add(container);
		}
	}

	/// <summary>
	/// Builds one zoom target: a location object placed at location, a 0.5 s zoom to size, the
	/// state to enter next, and a blur renderer. The struct is filled as a local and returned by
	/// value.
	/// </summary>
	private static CafeteriaZoom.ZoomTargetsStruct ZoomTarget(string id, float size, Vector3 location, string nextState, GameObject root)
	{
		CafeteriaZoom.ZoomTargetsStruct target = new CafeteriaZoom.ZoomTargetsStruct();
		target.m_ZoomId = id;
		target.m_Size = size;
		target.m_TargetLocation = Child(id + "Location", root).transform;
		target.m_TargetLocation.position = location;
		target.m_TimeToZoom = 0.5f;
		target.m_NextState = nextState;
		target.m_Renderer = Child(id + "Blur", root).AddComponent<MeshRenderer>();
		return target;
	}

	/// <summary>
	/// Adds state T on its own child of the context, named after its id, and sets that id on it.
	/// </summary>
	private static T State<T>(GameObject context, string stateId) where T : CafeteriaState
	{
		T state = Child(stateId, context).AddComponent<T>();
		state.m_CafeteriaStateId = stateId;
		return state;
	}

	/// <summary>
	/// Adds an Animation holding the given clips, plus an HKAnimator pointing at it.
	/// </summary>
	internal static HKAnimator Animator(GameObject owner, params (string Name, float Length)[] clips)
	{
		Animation animation = owner.AddComponent<Animation>();
		AddClips(animation, clips);
		HKAnimator animator = owner.AddComponent<HKAnimator>();
		animator.m_Animation = animation;
		return animator;
	}

	internal static void AddClips(Animation animation, params (string Name, float Length)[] clips)
	{
		// Each clip is named and given its length. The same name is its key in the Animation.
		foreach ((string name, float length) in clips)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			animation.AddClip(clip, name);
		}
	}

	/// <summary>
	/// Creates an empty, named GameObject under parent.
	/// </summary>
	internal static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	#endregion
}
