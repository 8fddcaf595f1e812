/*
 * Drives the soup recipe's step views end to end through FlowManager and RecipeManager, using
 * hand-built scenes and prefabs registered in the constructor. Each recipe test launches the flow
 * at the main menu and loads the recipe. After that it acts only through touches at screen points
 * converted from world positions by the main camera. A fixed number of frames is run after each
 * action so transitions and animations finish before the asserts. The lunch box checkmark test
 * stands apart and builds its component directly.
 */
using System.Collections.Generic;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The recipe step views of the soup, with their scenes built as the editor saved them and the recipe's items stood
/// in as their prefabs: the intro step, the add-ingredients step with its bowl and ingredients, moving through the
/// steps and back, and the idle hints; and the lunch box's check mark.
/// </summary>
public class RecipeStepTests
{
	/// <summary>
	/// Exposes the view's protected m_Parameters so a test can read the end event passed to the
	/// main menu when the recipe is quit.
	/// </summary>
	private class MainMenuView : View
	{
		public Dictionary<string, object> Parameters
		{
			get { return m_Parameters; }
		}
	}

	/// <summary>
	/// Shared by the scene builders and the drags: a touch at Screen of one of these positions only
	/// hits its object while both sides use the same value.
	/// </summary>
	internal static readonly Vector3 NEXT_BUTTON_POSITION = new Vector3(400, -300, 0);
	internal static readonly Vector3 TOMATO_POSITION = new Vector3(-350, -50, 0);
	internal static readonly Vector3 WATER_POSITION = new Vector3(-350, 150, 0);
	internal static readonly Vector3 BOWL_POSITION = new Vector3(0, -100, 0);

	/// <summary>
	/// Assigned by the MainMenu scene builder, so it refers to the view that scene created.
	/// </summary>
	private MainMenuView m_MainMenu;

	public RecipeStepTests()
	{
		TestGame.Reset();
		CameraManager.Init();
		ConfigurationManager.Instance.Initialize();
		TestGame.BuildViewScene("MainMenu", () => m_MainMenu = new GameObject("MainMenuView").AddComponent<MainMenuView>());
		TestGame.BuildViewScene("EmptyStep", BuildEmptyStepScene);
		TestGame.BuildViewScene("AddIngredientsStep", BuildAddIngredientsStepScene);
		Resources.AddPrefab("Bowl/Blender", BowlPrefab());
		Resources.AddPrefab("Ingredient/Tomato", IngredientPrefab("Tomato"));
		Resources.AddPrefab("Ingredient/Water", IngredientPrefab("Water"));
		// Built inactive like the other prefabs, so the template's own components never wake.
		GameObject checkmark = new GameObject("Checkmark");
		checkmark.SetActive(false);
		checkmark.AddComponent<Checkmark>();
		Resources.AddPrefab("Checkmark/Checkmark", checkmark);
		Resources.AddPrefab("SpecialOrders/SpecialOrderUI", SpecialOrderPanelPrefab());
	}

	#region Scenes and prefabs

	/// <summary>
	/// The position is set after parenting, so it is a world position whatever the parent's
	/// transform is.
	/// </summary>
	internal static Transform Anchor(string name, Vector3 position, Transform parent)
	{
		Transform anchor = new GameObject(name).transform;
		anchor.SetParent(parent);
		anchor.position = position;
		return anchor;
	}

	internal static UIButton NextButton(Transform parent)
	{
		UIButton button = TestGame.Box("NextButton", NEXT_BUTTON_POSITION, new Vector3(100, 100, 1), parent).AddComponent<UIButton>();
		// The next button is given id 100.
		button.m_UIButtonID = 100;
		button.gameObject.SetActive(true);
		return button;
	}

	internal static void BuildEmptyStepScene()
	{
		GameObject root = new GameObject("EmptyStepView");
		// Each view root stays inactive while its fields are assigned and is activated last, so
		// the view wakes with its button, text and anchors already wired.
		root.SetActive(false);
		EmptyStepView view = root.AddComponent<EmptyStepView>();
		view.m_NextButton = NextButton(root.transform);
		view.m_TextMesh = new GameObject("Text").AddComponent<TextMesh>();
		view.m_TextMesh.transform.SetParent(root.transform);
		root.SetActive(true);
	}

	internal static void BuildAddIngredientsStepScene()
	{
		GameObject root = new GameObject("AddIngredientsStepView");
		root.SetActive(false);
		AddMultipleIngredientsStepView view = root.AddComponent<AddMultipleIngredientsStepView>();
		view.m_NextButton = NextButton(root.transform);
		view.m_BowlAnchor = Anchor("BowlAnchor", BOWL_POSITION, root.transform);
		view.m_IngredientAnchors = new[] { Anchor("TomatoAnchor", TOMATO_POSITION, root.transform), Anchor("WaterAnchor", WATER_POSITION, root.transform) };
		root.SetActive(true);
	}

	/// <summary>
	/// A bowl whose ingredients are poured 100 above it, over a dragging zone 300 wide around that point.
	/// </summary>
	internal static GameObject BowlPrefab()
	{
		GameObject bowlObject = new GameObject("Blender");
		bowlObject.SetActive(false);
		Bowl bowl = bowlObject.AddComponent<Bowl>();
		// The dragging zone is centred 50 above the bowl. For a bowl at BOWL_POSITION (0, -100),
		// the 300 by 300 zone spans x -150 to 150 and y -200 to 100.
		bowl.m_AddIngredientAnchor = Anchor("AddAnchor", new Vector3(0, 100, 0), bowlObject.transform);
		GameObject zone = TestGame.Box("DraggingZone", new Vector3(0, 50, 0), new Vector3(300, 300, 1), bowlObject.transform);
		zone.SetActive(true);
		bowl.m_DraggingZone = zone.GetComponent<BoxCollider>();
		return bowlObject;
	}

	/// <summary>
	/// An ingredient with its touchable part, its pouring animation, and a ten-second pulsing hint that plays after
	/// five idle seconds.
	/// </summary>
	internal static GameObject IngredientPrefab(string name)
	{
		GameObject ingredientObject = new GameObject(name);
		ingredientObject.SetActive(false);
		IngredientObject ingredient = ingredientObject.AddComponent<IngredientObject>();
		GameObject touchable = TestGame.Box("Touchable", Vector3.zero, new Vector3(80, 80, 1), ingredientObject.transform);
		touchable.SetActive(true);
		ingredient.m_TouchableObject = touchable.AddComponent<BakingTouchableObject>();
		ingredient.m_SubjectsList.Add(ingredient.m_TouchableObject);
		new GameObject("Pouring").AddComponent<IngredientAnimation>().transform.SetParent(ingredientObject.transform);

		GameObject hint = new GameObject("Hint");
		hint.transform.SetParent(ingredientObject.transform);
		Animation animation = new GameObject("HintAnimation").AddComponent<Animation>();
		animation.transform.SetParent(hint.transform);
		animation.clip = new AnimationClip { name = "Pulse", length = 10f };
		// TestGame.Set writes these private fields by name, so renaming m_Animation or
		// m_InactivityTime breaks this prefab.
		TestGame.Set(hint.AddComponent<PulsingHintAnimation>(), "m_Animation", animation);
		TestGame.Set(ingredientObject.AddComponent<InactivityObject>(), "m_InactivityTime", 5f);
		return ingredientObject;
	}

	/// <summary>
	/// The special order panel, which the step views tell of what the player does: NorleRia and the order's reminder.
	/// </summary>
	internal static GameObject SpecialOrderPanelPrefab()
	{
		GameObject prefab = new GameObject("SpecialOrderUI");
		prefab.SetActive(false);
		SpecialOrderUI panel = prefab.AddComponent<SpecialOrderUI>();
		Animation animation = Anchor("NorleRia", Vector3.zero, prefab.transform).gameObject.AddComponent<Animation>();
		// AddClip registers the half-second clip under the name "IN", so a lookup by that name
		// finds it.
		animation.AddClip(new AnimationClip { name = "IN", length = 0.5f }, "IN");
		HKAnimator norleRia = animation.gameObject.AddComponent<HKAnimator>();
		norleRia.m_Animation = animation;
		TestGame.Set(panel, "m_HelloKitty", norleRia);
		TestGame.Set(panel, "m_AnchorForItems", Anchor("ItemAnchor", Vector3.zero, prefab.transform).gameObject);
		SpecialOrderItem reminder = Anchor("Reminder", Vector3.zero, prefab.transform).gameObject.AddComponent<SpecialOrderItem>();
		reminder.m_RequestContainerSize = Anchor("Frame", Vector3.zero, reminder.transform);
		TestGame.Set(panel, "m_SpecialOrderItem", reminder);
		return prefab;
	}
	#endregion

	#region Helpers
	internal static Vector2 Screen(Vector3 world)
	{
		// Needs CameraManager.Init from the constructor; it turns a world point into the pixel
		// position that TestGame's touches take.
		return CameraManager.Instance.MainCamera.WorldToScreenPoint(world);
	}

	internal static void Drag(Vector3 from, Vector3 to)
	{
		// A drag is sent as four touches: began at the start, a move to the midpoint, a move to
		// the end, and ended there. This way the dragged object sees movement before it is
		// released.
		Vector2 start = Screen(from);
		Vector2 end = Screen(to);
		TestGame.Touch(start.x, start.y, TouchPhase.Began);
		TestGame.Touch((start.x + end.x) / 2, (start.y + end.y) / 2, TouchPhase.Moved);
		TestGame.Touch(end.x, end.y, TouchPhase.Moved);
		TestGame.Touch(end.x, end.y, TouchPhase.Ended);
	}

	internal static void TapNext()
	{
		Vector2 next = Screen(NEXT_BUTTON_POSITION);
		TestGame.Tap(next.x, next.y);
	}

	internal static string CurrentView
	{
		get { return FlowManager.Instance.CurrentViewNode.Key; }
	}

	/// <summary>
	/// The step view, once open, closes through the pause popup with the navigation key.
	/// </summary>
	internal static void NavigateFromPausePopup(string navigation)
	{
		// The pause popup opens additively over the step view. After two frames, CLOSE carries
		// STEP_NAVIGATION_KEY, whose value decides whether the recipe goes back a step or quits,
		// as the callers' asserts show.
		FlowManager.Instance.TriggerAction("GO_TO_PAUSE_POPUP", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		TestGame.RunFrames(2);
		FlowManager.Instance.TriggerAction("CLOSE", new Dictionary<string, object> { { "STEP_NAVIGATION_KEY", navigation } });
		// Sixty frames let the step change, or the return to the main menu, finish before callers
		// assert on CurrentView.
		TestGame.RunFrames(60);
	}

	/// <summary>
	/// Starts the soup from the main menu and goes on from its intro to the add-ingredients step.
	/// </summary>
	internal static AddIngredientsRecipeStep OpenVegetablesStep()
	{
		RecipeManager.Instance.LoadRecipe("Soup");
		// Callers must have launched the flow first, as LaunchInTheMainMenu does; thirty frames
		// let the intro step open before next is tapped.
		TestGame.RunFrames(30);
		TapNext();
		TestGame.RunFrames(60);
		Assert.Equal("ADD_INGREDIENTS_STEP", CurrentView);
		// The cast throws if the current step is anything other than an AddIngredientsRecipeStep.
		return (AddIngredientsRecipeStep)RecipeManager.Instance.GetCurrentRecipeStep();
	}

	private static Bowl Blender
	{
		// The bowl is read under the key "Blender", the same name as the bowl prefab registered at
		// "Bowl/Blender".
		get { return (Bowl)RecipeManager.Instance.BowlsInRecipe["Blender"]; }
	}
	#endregion

	private void LaunchInTheMainMenu()
	{
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
	}

	[Fact]
	public void TheSoupOpensItsIntroWhoseNextGoesOnAndThePausePopupGoesBackAndQuitsToTheMainMenu()
	{
		LaunchInTheMainMenu();

		RecipeManager.Instance.LoadRecipe("Soup");
		TestGame.RunFrames(30);
		Assert.Equal("EMPTY_STEP", CurrentView);
		EmptyStepView intro = Object.FindObjectOfType<EmptyStepView>();
		Assert.Equal("Let's make a soup!", intro.m_TextMesh.text);
		Assert.True(intro.m_NextButton.gameObject.activeSelf);

		TapNext();
		TestGame.RunFrames(60);
		Assert.Equal("ADD_INGREDIENTS_STEP", CurrentView);
		// On the add-ingredients step the next button starts hidden; it only appears once every
		// ingredient is in, as the next test shows.
		Assert.False(Object.FindObjectOfType<AddIngredientsStepView>().m_NextButton.gameObject.activeSelf);

		NavigateFromPausePopup("PREVIOUS_STEP");
		Assert.Equal("EMPTY_STEP", CurrentView);
		Assert.IsType<EmptyRecipeStep>(RecipeManager.Instance.GetCurrentRecipeStep());

		NavigateFromPausePopup("QUIT_STEP");
		Assert.Equal("MAIN_MENU", CurrentView);
		// Quitting passes STOPPED under RECIPE_END_EVENT_KEY to the main menu view and clears
		// Recipe, while LastRecipeName keeps "Soup".
		Assert.Equal(RecipeManager.eEndEvents.STOPPED, m_MainMenu.Parameters[RecipeManager.RECIPE_END_EVENT_KEY]);
		Assert.Null(RecipeManager.Instance.Recipe);
		Assert.Equal("Soup", RecipeManager.Instance.LastRecipeName);
	}

	[Fact]
	public void IngredientsDraggedIntoTheBowlAreAddedOneDroppedOutsideGoesBackAndTheCheckmarkShowsOnceAllAreIn()
	{
		LaunchInTheMainMenu();
		AddIngredientsRecipeStep step = OpenVegetablesStep();

		// The drop point (0, -50) is the centre of the dragging zone in the example above. The
		// expected 3 must match in the bowl, the instruction and the step's added items.
		Drag(TOMATO_POSITION, BOWL_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.Equal(3f, Blender.CurrentIngredientsInBowl["Tomato"]);
		Assert.Equal(3f, step.AddedIngredientsForInstruction["Tomato"].Quantity);
		Assert.Equal(3f, step.AddedItems["Tomato"]);

		// Moving the water 200 to the right, to (-150, 150), leaves it above the zone's top edge
		// at y 100. It therefore snaps back to its anchor and returns to IDLE, and nothing is
		// added.
		Drag(WATER_POSITION, WATER_POSITION + new Vector3(200, 0, 0));
		TestGame.RunFrames(30);
		Assert.False(Blender.CurrentIngredientsInBowl.ContainsKey("Water"));
		Assert.False(step.AddedIngredientsForInstruction.ContainsKey("Water"));
		IngredientObject water = GameObject.Find("Water").GetComponent<IngredientObject>();
		Assert.Equal(WATER_POSITION, water.TouchableObject.transform.position);
		Assert.Equal(IngredientObject.eIngredientObjectState.IDLE, water.CurrentState);
		AddIngredientsStepView view = Object.FindObjectOfType<AddIngredientsStepView>();
		Assert.False(view.m_NextButton.gameObject.activeSelf);

		Drag(WATER_POSITION, BOWL_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.Equal(2f, Blender.CurrentIngredientsInBowl["Water"]);
		Assert.True(view.m_NextButton.gameObject.activeSelf);

		// After the tap, the checkmark is present within two frames and gone after 90 more, and
		// only then is the flow on the boiling step.
		TapNext();
		TestGame.RunFrames(2);
		Assert.NotNull(Object.FindObjectOfType<Checkmark>());
		TestGame.RunFrames(90);
		Assert.Null(Object.FindObjectOfType<Checkmark>());
		Assert.Equal("BOILING_STEP", CurrentView);
	}

	[Fact]
	public void TheStepLeftWithPreviousEmptiesItsBowlWhichIsEmptyWhenThePlayerComesBackToIt()
	{
		LaunchInTheMainMenu();
		OpenVegetablesStep();
		Drag(TOMATO_POSITION, BOWL_POSITION + new Vector3(0, 50, 0));
		TestGame.RunFrames(60);
		Assert.True(Blender.CurrentIngredientsInBowl.ContainsKey("Tomato"));

		NavigateFromPausePopup("PREVIOUS_STEP");
		// The bowl is already empty right after going back, not only when the step is entered
		// again.
		Assert.Empty(Blender.CurrentIngredientsInBowl);
		TapNext();
		TestGame.RunFrames(60);

		Assert.Equal("ADD_INGREDIENTS_STEP", CurrentView);
		Assert.Empty(Blender.CurrentIngredientsInBowl);
		Assert.Empty(((AddIngredientsRecipeStep)RecipeManager.Instance.GetCurrentRecipeStep()).AddedIngredientsForInstruction);
	}

	[Fact]
	public void AnIngredientsHintPlaysAfterTheIdleTimeAndStopsWhenItIsTouched()
	{
		LaunchInTheMainMenu();
		OpenVegetablesStep();
		// Passing true lets GetComponentInChildren find the hint animation while it is still
		// inactive.
		Animation hint = GameObject.Find("Tomato").GetComponentInChildren<PulsingHintAnimation>().GetComponentInChildren<Animation>(true);
		Assert.False(hint.gameObject.activeSelf);

		// 150 frames pass the 5 idle seconds set on the prefab, so by now the hint must be shown
		// and playing.
		TestGame.RunFrames(150);
		Assert.True(hint.gameObject.activeSelf);
		Assert.True(hint.isPlaying);

		Vector2 tomato = Screen(TOMATO_POSITION);
		// Only a Began touch is sent and no frame runs, so the hint has to be hidden during the
		// touch handling itself.
		TestGame.Touch(tomato.x, tomato.y, TouchPhase.Began);
		Assert.False(hint.gameObject.activeSelf);
	}

	[Fact]
	public void TheLunchBoxCheckmarkMovesInPlaysItsAnimationAndCallsBackOnceItHasMovedOut()
	{
		GameObject checkmarkObject = new GameObject("LunchboxCheckmark");
		// The object stays inactive while its MeshRenderer, the one-second Heart clip and the
		// private m_Animation are set, and is activated last.
		checkmarkObject.SetActive(false);
		checkmarkObject.AddComponent<MeshRenderer>();
		LunchboxCheckmark checkmark = checkmarkObject.AddComponent<LunchboxCheckmark>();
		Animation animation = checkmarkObject.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = "Heart", length = 1f };
		TestGame.Set(checkmark, "m_Animation", animation);
		checkmarkObject.SetActive(true);
		bool disappeared = false;

		checkmark.Show(() => disappeared = true);
		// After 16 frames the checkmark has moved in to the origin at full scale with its clip
		// playing, and the callback has not run yet.
		TestGame.RunFrames(16);
		Assert.Equal(Vector3.zero, checkmark.transform.position);
		Assert.Equal(Vector3.one, checkmark.transform.localScale);
		Assert.True(animation.isPlaying);
		Assert.False(disappeared);

		// After 50 more frames it has moved out past the right edge of the screen with x and y
		// scale 0, and only then has the callback run.
		TestGame.RunFrames(50);
		Assert.True(disappeared);
		Assert.Equal(new Vector3(0, 0, 1), checkmark.transform.localScale);
		Assert.True(checkmark.transform.position.x >= UnityEngine.Screen.width);
	}
}
