using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The school yard after a finished recipe or at launch, its scene built as the editor saved it (the lunch boxes, the
/// food to eat and the cafeteria's lunch box stood in as their prefabs), its states run by their context; and the payoff
/// that judges the special order of the recipe made and gives its reward in a gift.
/// </summary>
public class SchoolYardTests
{
	private const string EATING_PICTURE_RECIPE = "Sandwich";
	private static readonly Color BLUE = new Color(0, 0, 1, 1);
	private static readonly Vector3 NEW_LUNCH_BOX_BUTTON_POSITION = new Vector3(-200, 0, 0);

	private readonly List<CafeteriaTests.Cafeteria> m_Cafeterias = new List<CafeteriaTests.Cafeteria>();
	private SchoolYardContext m_SchoolYard;

	public SchoolYardTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		Start();
		RecipeManager.m_GalleryItemIndex = -1;
		RecipeManager.m_LastRewardEarned = RecipeManager.NO_REWARD_EARNED;
		TestGame.BuildViewScene("MainMenu", () => m_Cafeterias.Add(CafeteriaTests.BuildCafeteria()));
		TestGame.BuildViewScene("SchoolYard", () => m_SchoolYard = BuildSchoolYard());
		Resources.AddPrefab("Prefabs/Cafeteria/Lunchbox1", CafeteriaTests.LunchboxPrefab());
		Resources.AddPrefab("Prefabs/SchoolRoom/Lunchbox1", CafeteriaTests.LunchboxPrefab());
		Resources.AddPrefab("Prefabs/LunchboxCustomization/LunchboxShapes/Lunchbox1", ShapePrefab("Lunchbox1"));
		Resources.AddPrefab("Prefabs/LunchboxCustomization/EatableFoodCanvas", EatableFoodPrefab());
		Resources.AddPrefab("Prefabs/LunchboxCustomization/DrinkableItem", DrinkPrefab());
		Resources.AddPrefab("Prefabs/Cafeteria/GiftBoxReward", GiftPrefab());
		Resources.AddPrefab("Prefabs/Cafeteria/GiftBoxCard", GiftCardPrefab());
		Resources.AddPrefab("Tray/Items/Crouton", Inactive("Crouton"));
	}

	#region Scenes and prefabs
	private static GameObject Child(string name, GameObject parent, Vector3 localPosition = default(Vector3))
	{
		GameObject child = CafeteriaTests.Child(name, parent);
		child.transform.localPosition = localPosition;
		return child;
	}

	private static GameObject Inactive(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// A state of the school yard's or the payoff's machine, under its id.
	/// </summary>
	private static T State<T>(GameObject context, string stateId) where T : State
	{
		T state = Child(stateId, context).AddComponent<T>();
		TestGame.Set(state, state is PayoffState ? "m_PayoffStateId" : "m_SchoolYardStateId", stateId);
		return state;
	}

	/// <summary>
	/// A clock hand that turns to its angle in a second.
	/// </summary>
	private static AnimateZAxisRotation Hand(string name, GameObject clock)
	{
		AnimateZAxisRotation hand = Child(name, clock).AddComponent<AnimateZAxisRotation>();
		TestGame.Set(hand, "m_UseFixedTime", true);
		TestGame.Set(hand, "m_RotationAngle", 30f);
		return hand;
	}

	/// <summary>
	/// The school yard: its view, the character (who sits on the bench in two seconds, putting the lunch box down a
	/// second in), the bus, the bell, the clock, the sky and its two levels, the bench at (200, -100), the eating
	/// overlay and the food's consumption with its hint; and the context with its states.
	/// </summary>
	private static SchoolYardContext BuildSchoolYard()
	{
		GameObject root = Inactive("SchoolYard");
		root.AddComponent<SchoolYardView>();
		GameObject contextObject = Child("Context", root);
		SchoolYardContext context = contextObject.AddComponent<SchoolYardContext>();

		HKAnimator character = CafeteriaTests.Animator(Child("Character", root), ("HKenterSchool", 1f), ("sit on bench with lunchbox", 2f));
		// The character's animator is the context's one animator besides the bus's.
		typeof(SchoolYardContext).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(field => field.FieldType == typeof(HKAnimator) && field.Name != "m_Bus").SetValue(context, character);
		TestGame.Set(context, "m_Bus", CafeteriaTests.Animator(Child("Bus", root), ("bus", 1f)));
		TestGame.Set(context, "m_LunchBoxHandAnchor", Child("Hand", character.gameObject, new Vector3(-50, 0, 0)));
		TestGame.Set(context, "m_LunchBoxBenchAnchor", Child("Bench", root, new Vector3(200, -100, 0)));
		GameObject overlay = Child("EatingOverlay", root);
		overlay.AddComponent<MeshRenderer>();
		overlay.SetActive(false);
		TestGame.Set(context, "m_EatingBackgroundOverlay", overlay);
		GameObject sky = Child("Sky", root);
		sky.AddComponent<MeshRenderer>();
		TestGame.Set(context, "m_SkyRenderer", sky);
		TestGame.Set(context, "m_FirstSkyLevel", Child("FirstSkyLevel", root));
		TestGame.Set(context, "m_SecondSkyLevel", Child("SecondSkyLevel", root));
		TestGame.Set(context, "m_JoeyRatAnimation", Child("Rat", root).AddComponent<Animation>());
		ClockAnimationController clock = Child("Clock", root).AddComponent<ClockAnimationController>();
		TestGame.Set(clock, "m_HourHand", Hand("HourHand", clock.gameObject));
		TestGame.Set(clock, "m_MinuteHand", Hand("MinuteHand", clock.gameObject));
		TestGame.Set(context, "m_Clock", clock);

		FoodConsumptionController consumption = Child("Consumption", root).AddComponent<FoodConsumptionController>();
		LunchBoxEatingObjectLoader loader = consumption.gameObject.AddComponent<LunchBoxEatingObjectLoader>();
		loader.m_SoupAnchor = Child("SoupToppings", root).transform;
		TestGame.Set(consumption, "m_EatingObjectLoader", loader);
		CyclingAnimationHint hint = Child("EatingHint", root).AddComponent<CyclingAnimationHint>();
		TestGame.Set(hint, "m_Hint", Child("Finger", hint.gameObject).AddComponent<Animation>());
		TestGame.Set(hint, "m_HintInterval", 3f);
		TestGame.Set(consumption, "m_ConsumptionHint", hint);
		TestGame.Set(context, "m_FoodConsumptionController", consumption);

		State<SchoolYardEnterState>(contextObject, "ENTER_STATE");
		State<SchoolYardIntroState>(contextObject, "INTRO_STATE");
		SchoolYardLunchboxOpeningState opening = State<SchoolYardLunchboxOpeningState>(contextObject, "LUNCHBOXOPENING_STATE");
		TestGame.Set(opening, "m_AnimationEventName", "sit on bench with lunchbox");
		TestGame.Set(opening, "m_AnimationEventFireTime", 1f);
		State<SchoolYardEatingState>(contextObject, "EATING_STATE");
		State<SchoolYardDayNightCycleState>(contextObject, "DAYNIGHTCYCLE_STATE");
		SchoolYardEnterSchoolState enterSchool = State<SchoolYardEnterSchoolState>(contextObject, "ENTERSCHOOL_STATE");
		TestGame.Set(enterSchool, "m_Bell", CafeteriaTests.Animator(Child("Bell", root), ("ring", 1f)));
		root.SetActive(true);
		return context;
	}

	/// <summary>
	/// A lunch box shape whose lid opens and closes in half a second, with the textures of a gallery lunch box.
	/// </summary>
	private static GameObject ShapePrefab(string name)
	{
		LunchboxShape shape = Inactive(name).AddComponent<LunchboxShape>();
		Animation lid = shape.gameObject.AddComponent<Animation>();
		CafeteriaTests.AddClips(lid, ("Open", 0.5f));
		AnimationClip close = new AnimationClip { name = "Close", length = 0.5f };
		close.AddEvent(new AnimationEvent { time = 0.4f, functionName = "OnLunchboxClosed" });
		lid.AddClip(close, "Close");
		shape.gameObject.AddComponent<LunchboxAnimationEvents>();
		GameObject textures = CafeteriaTests.LunchboxPrefab();
		textures.transform.SetParent(shape.transform);
		TestGame.Set(shape, "m_LunchboxAnimation", lid);
		TestGame.Set(shape, "m_HKLunchBoxTextures", textures.GetComponent<HKLunchbox>());
		TestGame.Set(shape, "m_MaskScalingTransform", Child("MaskScaling", shape.gameObject).transform);
		return shape.gameObject;
	}

	/// <summary>
	/// The food to eat: its renderer, on which a canvas of 32 x 32 pixels takes bites of 8 x 8 pixels, judged on
	/// checkpoints 16 pixels apart; its items' anchor.
	/// </summary>
	private static GameObject EatableFoodPrefab()
	{
		RecipeEatingData food = Inactive("EatableFoodCanvas").AddComponent<RecipeEatingData>();
		GameObject picture = Child("Food", food.gameObject);
		food.m_FoodRenderer = picture.AddComponent<MeshRenderer>();
		picture.AddComponent<BoxCollider>();
		food.m_FoodEatingCanvas = picture.AddComponent<TouchableCanvas>();
		food.m_FoodEatingCanvas.m_CanvasSize = 32;
		Texture2D bite = new Texture2D(8, 8);
		bite.SetPixels(Enumerable.Repeat(Color.white, 64).ToArray());
		bite.Apply();
		food.m_FoodEatingCanvas.BrushTexture = bite;
		food.m_FoodCanvasEvaluation = picture.AddComponent<CanvasEvaluation>();
		TestGame.Set(food.m_FoodCanvasEvaluation, "m_Canvas", food.m_FoodEatingCanvas);
		food.m_AssetAnchor = Child("Items", food.gameObject).transform;
		return food.gameObject;
	}

	/// <summary>
	/// The soup to drink in four sips, 100 x 100 wide; its toppings' anchor, hidden; its thermos.
	/// </summary>
	private static GameObject DrinkPrefab()
	{
		LunchboxDrinkingItem drink = Inactive("DrinkableItem").AddComponent<LunchboxDrinkingItem>();
		drink.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		TestGame.Set(drink, "m_LiquidRenderer", Child("Liquid", drink.gameObject).AddComponent<MeshRenderer>());
		GameObject toppings = Child("Toppings", drink.gameObject);
		toppings.SetActive(false);
		TestGame.Set(drink, "m_ToppingsAnchor", toppings.transform);
		TestGame.Set(drink, "m_SoupThermos", Sprite("Thermos", drink.gameObject));
		return drink.gameObject;
	}

	/// <summary>
	/// The gift: it idles and opens; its coloured sprites; the anchors where a reward of each category shows.
	/// </summary>
	internal static GameObject GiftPrefab()
	{
		GameObject prefab = Inactive("GiftBoxReward");
		Animation animation = prefab.AddComponent<Animation>();
		CafeteriaTests.AddClips(animation, ("GiftIdle", 1f), ("GiftOpen", 0.5f));
		GiftAnimator gift = prefab.AddComponent<GiftAnimator>();
		gift.m_Animation = animation;
		gift.m_BowAnchor = Sprite("Bow", prefab);
		gift.m_BoxAnchor = Sprite("Box", prefab);
		gift.m_Line1 = Sprite("Line1", prefab);
		gift.m_Line2 = Sprite("Line2", prefab);
		gift.m_BowAnchor2 = Sprite("OpenBow", prefab);
		gift.m_BoxAnchor2 = Sprite("OpenBox", prefab);
		gift.m_Line12 = Sprite("OpenLine1", prefab);
		gift.m_Line22 = Sprite("OpenLine2", prefab);
		gift.m_InstantiateAnchors = new[] { "ShapesAnchor", "BackgroundAnchor", "StickersAnchor" }.Select(name => Sprite(name, prefab).gameObject).ToList();
		gift.m_InstantiateAnchors.ForEach(anchor => anchor.SetActive(false));
		return prefab;
	}

	/// <summary>
	/// The cafeteria's gift box card.
	/// </summary>
	internal static GameObject GiftCardPrefab()
	{
		GameObject prefab = Inactive("GiftBoxCard");
		HKGiftBox card = prefab.AddComponent<HKGiftBox>();
		card.m_BowAnchor = Sprite("Bow", prefab);
		card.m_BoxAnchor = Sprite("Box", prefab);
		card.m_Line1 = Sprite("Line1", prefab);
		card.m_Line2 = Sprite("Line2", prefab);
		return prefab;
	}

	/// <summary>
	/// A slot of the shelf: a saved lunch box's thumbnail, a button 80 wide.
	/// </summary>
	internal static GameObject SlotPrefab()
	{
		GalleryDataSlotItem slot = TestGame.Box("GallerySlot", Vector3.zero, new Vector3(80, 80, 1)).AddComponent<GalleryDataSlotItem>();
		TestGame.Set(slot, "m_ThumbnailRenderer", slot.gameObject.AddComponent<MeshRenderer>());
		TestGame.Set(slot, "m_Button", slot.gameObject.AddComponent<UIButton>());
		Resources.AddPrefab("Prefabs/Cafeteria/GallerySlot", slot.gameObject);
		return slot.gameObject;
	}

	private static LandanoSprite Sprite(string name, GameObject parent)
	{
		GameObject sprite = Child(name, parent);
		sprite.AddComponent<MeshRenderer>();
		return sprite.AddComponent<LandanoSprite>();
	}

	/// <summary>
	/// The payoff as the reveal step's scene holds it: NorleRia with her payoff animations, the order's thought bubble
	/// (its request containers play their check marks), the anchors of the bubble and the gift, the particles of the
	/// gift's going, the shelf of the gallery's lunch boxes with the button of a new one; and the context with its states.
	/// </summary>
	internal static PayoffContext BuildPayoff()
	{
		GameObject root = Inactive("Payoff");
		GameObject contextObject = Child("Context", root);
		PayoffContext context = contextObject.AddComponent<PayoffContext>();
		TestGame.Set(context, "m_DorriNex", CafeteriaTests.Animator(Child("NorleRia", root), ("Happy_gift_bubble", 1f), ("Happy_gift", 1f), ("Happy_Gift_gift", 1f), ("Happy_Gift_gift2", 1f), ("failed", 1f)));
		SpecialOrderToughtBubble bubble = CafeteriaTests.Bubble(root);
		foreach (SpecialOrderRequestItem container in bubble.m_RequestContainers)
		{
			Animation checkmark = Child("Checkmark", container.gameObject).AddComponent<Animation>();
			CafeteriaTests.AddClips(checkmark, ("GoodItem", 0.5f));
			TestGame.Set(container, "m_Animation", checkmark);
		}
		TestGame.Set(context, "m_ThoughtBubble", bubble);
		TestGame.Set(context, "m_ThoughtBubbleAnchor", Child("BubbleAnchor", root));
		TestGame.Set(context, "m_GiftAnchor", Child("GiftAnchor", root));

		State<PayoffRewardValidationState>(contextObject, "REWARDVALIDATION_STATE");
		TestGame.Set(State<PayoffRequirementsSuccessState>(contextObject, "REQUIREMENTSSUCCESS_STATE"), "m_GiftDisappearanceParticleSystem", Child("GiftParticles", root).AddComponent<ParticleSystem>());
		State<PayoffRequirementsFailState>(contextObject, "REQUIREMENTSFAIL_STATE");
		PayoffWantLunchboxState wantLunchbox = State<PayoffWantLunchboxState>(contextObject, "WANTLUNCHBOX_STATE");
		GameObject newLunchBox = Child("NewLunchBox", root);
		TestGame.Set(wantLunchbox, "m_NewLunchBoxParent", newLunchBox);
		UIButton newLunchBoxButton = TestGame.Box("NewLunchBoxButton", NEW_LUNCH_BOX_BUTTON_POSITION, new Vector3(80, 80, 1), newLunchBox.transform).AddComponent<UIButton>();
		newLunchBoxButton.gameObject.SetActive(true);
		TestGame.Set(wantLunchbox, "m_NewLunchBoxButton", newLunchBoxButton);
		wantLunchbox.m_SubjectsList.Add(newLunchBoxButton);
		TestGame.Set(wantLunchbox, "m_ShelfTouchBlocker", Child("ShelfTouchBlocker", root));
		TestGame.Set(wantLunchbox, "m_ThoughtBubbleOutside", Child("BubbleOutside", root));
		GameObject shelf = Child("ShelfCloseUp", root);
		shelf.AddComponent<MeshRenderer>();
		TestGame.Set(wantLunchbox, "m_ShelfCloseUpBackground", shelf);
		TestGame.Set(wantLunchbox, "m_OverheadLightsOverlay", Child("OverheadLights", root));
		LunchboxGalleryController gallery = Child("Shelf", root).AddComponent<LunchboxGalleryController>();
		TestGame.Set(gallery, "m_SlotAnchors", Enumerable.Range(0, 3).Select(i => Child("Slot" + i, gallery.gameObject, new Vector3(100 * i, 0, 0)).transform).ToArray());
		TestGame.Set(gallery, "m_LunchBoxChoosingState", wantLunchbox);
		TestGame.Set(gallery, "m_SlotItemPrefab", SlotPrefab());
		TestGame.Set(wantLunchbox, "m_LunchBoxGalleryController", gallery);
		root.SetActive(true);
		return context;
	}
	#endregion

	#region Helpers
	/// <summary>
	/// What a first start of the game sets up: the configuration that ships with it (the recipes' rewards, the default
	/// backgrounds), the store's packs and the orders.
	/// </summary>
	internal static void Start()
	{
		ConfigurationManager.Instance.Initialize();
		PackDefinition.Instance.Initialize();
		DynamicOrderManager.Instance.Initialize();
	}

	private static void RunUntil(Func<bool> condition)
	{
		for (int frame = 0; frame < 900 && !condition(); frame++)
		{
			TestGame.RunFrames(1);
		}
		Assert.True(condition());
	}

	private static void Tap(Vector3 world)
	{
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Tap(screen.x, screen.y);
		TestGame.RunFrames(1);
	}

	private static Texture2D Picture(Color color)
	{
		Texture2D picture = new Texture2D(4, 2);
		picture.SetPixels(Enumerable.Repeat(color, 8).ToArray());
		picture.Apply();
		return picture;
	}

	/// <summary>
	/// The lunch box steps of the recipe have saved its lunch box (its surface blue) to the gallery; the recipe ends
	/// in the cafeteria.
	/// </summary>
	private static void FinishRecipe(string recipeName, System.Action make = null)
	{
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery("Lunchbox1", Picture(Color.white), Picture(BLUE), Picture(Color.white), Picture(Color.white), Picture(Color.white));
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe(recipeName);
		TestGame.RunFrames(3);
		if (make != null)
		{
			make();
		}
		RecipeManager.Instance.ExitRecipe();
	}

	/// <summary>
	/// Starts the soup, whose order's requests are all met or not, then runs its payoff from the reward validation,
	/// as the reveal step starts it, to its end.
	/// </summary>
	private static PayoffContext RunPayoff(bool isEveryRequestMet)
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(3);
		SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
		order.Requests.ForEach(request => request.IsAccomplished = true);
		order.Requests.Last().IsAccomplished = isEveryRequestMet;

		PayoffContext payoff = BuildPayoff();
		TestGame.RunFrames(1);
		payoff.SetCurrentState("REWARDVALIDATION_STATE");
		return payoff;
	}
	#endregion

	[Fact]
	public void AfterAFinishedRecipeTheLunchBoxLastMadeIsOpenedInTheSchoolYardItsFoodEatenBiteByBiteThenDayAndNightPassAndTheBellCallsBackToTheCafeteria()
	{
		GenericFunctions.SaveTexture(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, EATING_PICTURE_RECIPE, new Texture2D(64, 48));
		FinishRecipe(EATING_PICTURE_RECIPE);
		RunUntil(() => m_SchoolYard != null);
		Assert.Equal("SCHOOL_YARD", RecipeStepTests.CurrentView);
		TestGame.RunFrames(2);
		Assert.IsType<SchoolYardLunchboxOpeningState>(m_SchoolYard.CurrentState);
		Assert.Equal(BLUE, ((Texture2D)m_SchoolYard.m_SmallHKLunchbox.GetComponent<MeshRenderer>().material.mainTexture).GetPixel(1, 1));

		RunUntil(() => m_SchoolYard.CurrentState is SchoolYardEatingState);
		Assert.False(m_SchoolYard.m_SmallHKLunchbox.gameObject.activeSelf);
		Assert.Equal(Vector3.one, m_SchoolYard.m_LunchBoxShape.transform.localScale);
		GameObject food = m_SchoolYard.FoodConsumptionController.GetConsumptionItem();
		Assert.True(food.activeInHierarchy);
		// The picture of 64 x 48 lies at the lunch box's centre; the bites' canvas has a checkpoint in each quarter.
		Vector3[] quarters = { new Vector3(-16, -12, 0), new Vector3(16, -12, 0), new Vector3(-16, 12, 0), new Vector3(16, 12, 0) };
		foreach (Vector3 quarter in quarters.Take(3))
		{
			Tap(quarter);
		}
		// A bite where one was taken eats nothing more.
		Tap(quarters[0]);
		TestGame.RunFrames(30);
		Assert.IsType<SchoolYardEatingState>(m_SchoolYard.CurrentState);
		Tap(quarters[3]);
		Assert.False(File.Exists(Path.Combine(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, EATING_PICTURE_RECIPE + ".png")));

		RunUntil(() => m_SchoolYard.CurrentState is SchoolYardDayNightCycleState);
		Assert.False(food.activeSelf);
		RunUntil(() => m_SchoolYard.CurrentState is SchoolYardIntroState);
		Assert.Equal("DAYNIGHTCYCLE_STATE", m_SchoolYard.PreviousStateId);
		Assert.True(m_SchoolYard.m_LunchBoxShape == null);
		RunUntil(() => m_SchoolYard.CurrentState is SchoolYardEnterSchoolState);
		RunUntil(() => RecipeStepTests.CurrentView == "MAIN_MENU" && m_Cafeterias.Count == 2);
		TestGame.RunFrames(2);
		Assert.IsType<CafeteriaEnterFromClassroomState>(m_Cafeterias.Last().Context.CurrentState);
		Assert.True(m_Cafeterias.Last().Context.FullCycle);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AtLaunchTheAdWarningGoesOnToTheSchoolYardsIntroWhoseBellOpensTheCafeteriaWithTheSaleOrTheLaunchAd(bool isSaleOn)
	{
		TestGame.BuildViewScene("AdvertisementWarning", () =>
		{
			GameObject warning = Inactive("AdvertisementWarning");
			TestGame.Set(warning.AddComponent<CustomAdvertisementWarningView>(), "m_Background", Child("Background", warning));
			warning.SetActive(true);
		});
		SaveManager.Instance.CompletedGameLoop = true;
		new GameObject("AppLauncher").AddComponent<AppLauncher>();
		// The shipped configuration, with the sale on or off.
		string configuration = ((TextAsset)Resources.Load("DataServer/Configurations")).text;
		ConfigurationManager.Instance.UpdateCustomFile(configuration.Insert(configuration.IndexOf('{') + 1, "\"ShowSalePopup\": " + (isSaleOn ? "true" : "false") + ","));
		ConfigurationManager.Instance.UseCustomConfigFile(true);
		RunUntil(() => m_SchoolYard != null && m_SchoolYard.CurrentState is SchoolYardIntroState);
		// The launch intro starts in the sky.
		Assert.Equal(800f, Camera.main.transform.position.y);

		RunUntil(() => m_Cafeterias.Count == 1 && m_Cafeterias[0].Context.CurrentState is CafeteriaRecipeCardSelectionState);
		TestGame.RunFrames(3);
		Assert.Equal(isSaleOn ? "SALE_POPUP" : "MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(!isSaleOn, UnityEngine.Debug.History.Contains("AdvertisementHelper (stand-in): no interstitial ready for Launch"));
		Assert.Contains("[Event IntroGame] Status=Completed", UnityEngine.Debug.History);
	}

	[Fact]
	public void TheSoupIsDrunkFromItsThermosInItsColourSipBySip()
	{
		SaveManager.Instance.Save(GameConstants.SOUP_SAVED_THERMOS_KEY, "Thermos2");
		// As the soup's toppings step saved them: an item's count under its name and the step's nick name.
		SaveManager.Instance.Save("SOUP_SAVED_DATA", "{\"CroutonToppings\": 2}");
		TestGame.BuildViewScene("BowlCopyStep", () => AssemblingTests.StepView<BowlCopyStepView>("BowlCopyStepView").gameObject.SetActive(true));
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", RecipeStepTests.SpecialOrderPanelPrefab());
		Resources.AddPrefab("Bowl/SideSoupCup", RecipeStepTests.BowlPrefab());
		Resources.AddPrefab("Bowl/SoupThermos", RecipeStepTests.BowlPrefab());
		Color soup = Color.black;
		FinishRecipe("Soup", () =>
		{
			// The soup in its cup is copied into the lunch box's thermos.
			((Bowl)RecipeManager.Instance.GetRecipeItem("SideSoupCup")).AddIngredient("Tomato", 3);
			while (RecipeManager.Instance.GetNextRecipeStep().StepNickName != "Serve")
			{
				RecipeManager.Instance.GoToNextStep();
				TestGame.RunFrames(2);
			}
			RecipeManager.Instance.GoToNextStep();
			TestGame.RunFrames(30);
			soup = ((Bowl)RecipeManager.Instance.GetRecipeItem("SoupThermos")).GetContentTint();
		});
		RunUntil(() => m_SchoolYard != null && m_SchoolYard.CurrentState is SchoolYardEatingState);
		LunchboxDrinkingItem drink = m_SchoolYard.FoodConsumptionController.GetConsumptionItem().GetComponent<LunchboxDrinkingItem>();
		Material liquid = drink.GetComponentInChildren<MeshRenderer>().material;
		Assert.NotEqual(Color.white, soup);
		Assert.Equal(soup.ToString(), liquid.color.ToString());
		Assert.Equal("Thermos2", drink.SoupThermos.SpriteName);
		Assert.True(drink.ToppingsAnchor.gameObject.activeSelf);
		Transform toppings = m_SchoolYard.FoodConsumptionController.GetComponent<LunchBoxEatingObjectLoader>().m_SoupAnchor;
		Assert.Equal(2, toppings.childCount);
		Assert.All(toppings.Cast<Transform>(), topping => Assert.True(topping.name.StartsWith("Crouton") && topping.gameObject.activeSelf));

		for (int sip = 0; sip < 3; sip++)
		{
			Tap(Vector3.zero);
		}
		Assert.Equal(0.25f, liquid.color.a, 3);
		TestGame.RunFrames(30);
		Assert.IsType<SchoolYardEatingState>(m_SchoolYard.CurrentState);
		Tap(Vector3.zero);
		Assert.False(SaveManager.Instance.ContainsKey(GameConstants.SOUP_SAVED_COLOR_KEY));
		RunUntil(() => m_SchoolYard.CurrentState is SchoolYardDayNightCycleState);
	}

	[Fact]
	public void AnOrderWhoseRequestsAreAllMetOpensAGiftOfItsRewardWhichIsSavedAndStaysUnlockedAfterANewStart()
	{
		PayoffContext payoff = RunPayoff(true);
		RunUntil(() => payoff.CurrentState is PayoffRequirementsSuccessState);
		GiftAnimator gift = payoff.GiftAnchor.GetComponentInChildren<GiftAnimator>();
		Hashtable colors = (Hashtable)GiftSetter.GIFT_BOX_COLORS["GiftBoxCard1"];
		Assert.Equal((Color)colors["Bow"], gift.m_BowAnchor.color);
		LandanoSprite reward = gift.m_InstantiateAnchors.Single(anchor => anchor.activeSelf).GetComponent<LandanoSprite>();
		Assert.Equal("StickersAnchor", reward.name);
		Assert.Equal("StickerHeart", reward.SpriteName);

		RunUntil(() => gift.m_Animation.IsPlaying("GiftOpen"));
		RunUntil(() => payoff.CurrentState == null);
		Assert.False(payoff.GiftAnchor.activeSelf);
		Assert.Equal("Reward1", RecipeManager.m_LastRewardEarned);

		TestGame.ForgetSingletons();
		Assert.True(RewardManager.IsAchievementComplete("StickerHeart"));
		Assert.True(DynamicOrderManager.Instance.IsRewardUnlocked("Reward1"));
	}

	[Fact]
	public void AnOrderWithARequestNotMetFailsAndGivesNothing()
	{
		PayoffContext payoff = RunPayoff(false);
		SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
		RunUntil(() => payoff.CurrentState is PayoffRequirementsFailState);
		RunUntil(() => payoff.CurrentState == null);

		Assert.Equal(0, payoff.GiftAnchor.transform.childCount);
		Assert.Equal(RecipeManager.NO_REWARD_EARNED, RecipeManager.m_LastRewardEarned);
		Assert.False(RewardManager.IsAchievementComplete("StickerHeart"));
		Assert.False(DynamicOrderManager.Instance.IsRewardUnlocked("Reward1"));
		Assert.Contains(order, SpecialOrderManager.Instance.SpecialOrders);
	}

	[Fact]
	public void ALunchBoxOfTheGalleryPickedOnTheShelfAfterThePayoffIsTakenAgainAndItsMakingStepsAreLeftOut()
	{
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery("Lunchbox3", Picture(Color.white), Picture(BLUE), Picture(Color.white), Picture(Color.white), Picture(Color.white));
		Resources.AddPrefab("RecipeItem/LunchBoxManager", LunchboxTests.LunchboxPrefab());
		Resources.AddPrefab("Prefabs/LunchboxCustomization/LunchboxShapes/Lunchbox3", ShapePrefab("Lunchbox3"));
		PayoffContext payoff = RunPayoff(true);
		RunUntil(() => payoff.CurrentState is PayoffWantLunchboxState);
		GalleryDataSlotItem slot = payoff.transform.parent.GetComponentInChildren<GalleryDataSlotItem>();
		Assert.Equal("Lunchbox3", slot.GalleryItem.ShapeID);
		TestGame.RunFrames(50);
		Assert.Equal(170f, CameraManager.Instance.MainCamera.orthographicSize);

		Tap(slot.transform.position);
		TestGame.RunFrames(1);
		Assert.Null(payoff.CurrentState);
		Recipe recipe = RecipeManager.Instance.Recipe;
		Assert.All(new[] { "LunchBoxShape", "LunchBoxDrawing", "LunchBoxBackground", "LunchBoxSticker" }, step => Assert.Null(recipe.GetRecipeStep(step)));
		Assert.Equal(recipe.NbRecipeSteps - 1, recipe.GetRecipeStep("LunchBoxPayoff").StepIndex);
		Assert.Equal(0, RecipeManager.m_GalleryItemIndex);
		LunchboxShape shape = ((LunchboxManager)RecipeManager.Instance.GetRecipeItem("LunchBoxManager")).ShapeLayer.LunchboxShape;
		Assert.Equal("Lunchbox3", RecipeManager.Instance.m_LunchBoxID);
		Assert.True(shape.HKLunchBoxTextures.gameObject.activeSelf);
		Assert.Equal(BLUE, ((Texture2D)shape.HKLunchBoxTextures.GetComponent<MeshRenderer>().material.mainTexture).GetPixel(1, 1));
	}

	[Fact]
	public void ANewLunchBoxChosenOnTheShelfAfterThePayoffIsTheOneTheSchoolYardOpensNotTheFirstOneMade()
	{
		// The first lunch box made is on the shelf; the index of a lunch box taken from it is still the one it starts at.
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery("Lunchbox1", Picture(Color.white), Picture(Color.white), Picture(Color.white), Picture(Color.white), Picture(Color.white));
		RecipeManager.m_GalleryItemIndex = 0;
		PayoffContext payoff = RunPayoff(false);
		RunUntil(() => payoff.CurrentState is PayoffWantLunchboxState);
		TestGame.RunFrames(60);

		Tap(NEW_LUNCH_BOX_BUTTON_POSITION);
		RunUntil(() => payoff.CurrentState == null);
		FinishRecipe("Soup");
		RunUntil(() => m_SchoolYard != null);
		TestGame.RunFrames(2);
		Assert.Equal(BLUE, ((Texture2D)m_SchoolYard.m_SmallHKLunchbox.GetComponent<MeshRenderer>().material.mainTexture).GetPixel(1, 1));
	}

	[Fact]
	public void TheCafeteriasGiftBoxOffersTheFirstRewardOfTheRecipeNotYetEarnedSoAGivenRewardIsNotOfferedAgain()
	{
		GiftSetter gifts = GiftBox();
		Hashtable first = (Hashtable)GiftSetter.GIFT_BOX_COLORS["GiftBoxCard1"];
		Assert.Equal((Color)first["Lines"], gifts.GetComponentInChildren<HKGiftBox>().m_Line1.color);
		Assert.Equal((Color)first["Bow"], gifts.GetComponentInChildren<HKGiftBox>().m_BowAnchor.color);

		PayoffContext payoff = RunPayoff(true);
		RunUntil(() => payoff.CurrentState == null);
		TestGame.ForgetSingletons();
		Start();

		// The soup has no other reward.
		Assert.Null(GiftBox().GetComponentInChildren<HKGiftBox>());
	}

	/// <summary>
	/// The cafeteria's gift box of the soup, at its anchor.
	/// </summary>
	private static GiftSetter GiftBox()
	{
		GameObject root = Inactive("SoupGift");
		GiftSetter gifts = root.AddComponent<GiftSetter>();
		TestGame.Set(gifts, "m_FoodName", "Soup");
		TestGame.Set(gifts, "m_GiftBoxAnchor", Child("GiftAnchor", root));
		root.SetActive(true);
		return gifts;
	}
}
