/*
 * Drives the interface parts through the test harness, with each test starting from a reset game
 * and an initialised camera. Views are built as scenes on demand and reached by launching the flow
 * from its XML or by triggering action keys. The flow hands each view parameters, and
 * ParameterView exposes them for reading. Touches go in as screen points: a tap at (512, 384)
 * lands on objects built at the world origin. Frames are run so the components' updates can act.
 * Buttons, toggles, sliders, scroll views, panels, the pause popup, audio and bounded text are
 * each checked in their own test.
 */
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Touches;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The flow of views, touches on the interface parts, panels, the pause popup, audio and bounded text, with the
/// objects built as their scenes would build them.
/// </summary>
public class InterfaceTests
{
	/// <summary>
	/// A view that shows the parameters it was loaded or given the focus with.
	/// </summary>
	private class ParameterView : View
	{
		/// <summary>
		/// Exposes the inherited parameter dictionary so a test can read what the flow handed the
		/// view.
		/// </summary>
		public Dictionary<string, object> Parameters
		{
			get { return m_Parameters; }
		}
	}

	internal class RecordingObserver : Observer
	{
		public List<object> Notified = new List<object>();

		/// <summary>
		/// Keeps every notification argument in arrival order, so a test can compare the exact
		/// sequence of button states.
		/// </summary>
		public override void OnNotify(ISubject subject, object args)
		{
			Notified.Add(args);
		}
	}

	/// <summary>
	/// xUnit makes a new instance per test, so every test gets a fresh reset and a newly
	/// initialised camera.
	/// </summary>
	public InterfaceTests()
	{
		TestGame.Reset();
		CameraManager.Init();
	}

	private static ParameterView LaunchWithSplashView()
	{
		ParameterView splash = null;
		// The factory runs when the flow loads the Splash scene, and the lambda captures the view
		// so its parameters can be read later.
		TestGame.BuildViewScene("Splash", () => splash = new GameObject("SplashView").AddComponent<ParameterView>());
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(2);
		return splash;
	}

	[Fact]
	public void AGoToActionOpensItsViewWithItsParametersAndCloseReturnsToTheViewBeneath()
	{
		ParameterView splash = LaunchWithSplashView();
		ParameterView settings = null;
		TestGame.BuildViewScene("Settings", () => settings = new GameObject("SettingsView").AddComponent<ParameterView>());

		// The Additive mode keeps the splash scene loaded beneath. The test expects the flow to
		// add FROM, holding the previous view's key, next to the given TAB.
		FlowManager.Instance.TriggerAction("GO_TO_SETTINGS", new Dictionary<string, object> { { "TAB", "SOUND" } }, null, LoadSceneMode.Additive);
		TestGame.RunFrames(2);
		Assert.Equal("SETTINGS", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal("SOUND", settings.Parameters["TAB"]);
		Assert.Equal("SPLASH", settings.Parameters["FROM"]);

		// Close carries its own parameters back down: the splash view receives SAVED, plus FROM
		// set to SETTINGS.
		FlowManager.Instance.TriggerAction("CLOSE", new Dictionary<string, object> { { "SAVED", true } }, null, LoadSceneMode.Additive);
		TestGame.RunFrames(2);
		Assert.Equal("SPLASH", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal("SETTINGS", splash.Parameters["FROM"]);
		Assert.Equal(true, splash.Parameters["SAVED"]);
	}

	[Fact]
	public void AnUnknownActionIsLoggedAndLeavesTheFlowAsItIs()
	{
		LaunchWithSplashView();

		// The test expects an unknown key to log a line and to leave IsBusy false, so the flow
		// stays where it was.
		FlowManager.Instance.TriggerAction("GO_TO_NOWHERE");
		TestGame.RunFrames(2);

		Assert.Equal("SPLASH", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(FlowManager.Instance.IsBusy);
		Assert.Contains(Debug.History, line => line.Contains("unknown action GO_TO_NOWHERE"));
	}

	[Fact]
	public void ATouchDownAndUpOnAButtonTellsItsObserversAndATouchElsewhereDoesNot()
	{
		GameObject box = TestGame.Box("Button", Vector3.zero, new Vector3(100, 100, 1));
		UIButton button = box.AddComponent<UIButton>();
		RecordingObserver observer = new GameObject("Observer").AddComponent<RecordingObserver>();
		observer.m_SubjectsList.Add(button);
		box.SetActive(true);
		TestGame.RunFrames(1);

		// (300, 384) is off the 100-unit box at the centre, so the observer receives nothing.
		TestGame.Tap(300, 384);
		Assert.Empty(observer.Notified);

		TestGame.Tap(512, 384);
		// One complete tap notifies three times, in this order: down, up, fire.
		Assert.Equal(new object[] { ButtonComponent.ButtonState.ButtonDown, ButtonComponent.ButtonState.ButtonUp, ButtonComponent.ButtonState.ButtonFire }, observer.Notified);
	}

	[Fact]
	public void ASwallowingButtonKeepsATouchFromTheButtonsOfLowerPriorityBeneathIt()
	{
		GameObject lowBox = TestGame.Box("Low", Vector3.zero, new Vector3(100, 100, 1));
		UIButton low = lowBox.AddComponent<UIButton>();
		GameObject highBox = TestGame.Box("High", Vector3.zero, new Vector3(100, 100, 1));
		UIButton high = highBox.AddComponent<UIButton>();
		// The two boxes overlap. The test expects the higher priority of the second to give it the
		// touch and, by default, to swallow it.
		high.m_TouchPriority = TouchHandler.Priority.Interface6;
		int lowFired = 0, highFired = 0;
		low.ButtonFiredResponse += () => lowFired++;
		high.ButtonFiredResponse += () => highFired++;
		lowBox.SetActive(true);
		highBox.SetActive(true);

		TestGame.Tap(512, 384);
		Assert.Equal(1, highFired);
		Assert.Equal(0, lowFired);

		// With swallowing turned off, the same tap reaches both buttons and each counter goes up
		// by one.
		high.SetSwallowsTouches(false);
		TestGame.Tap(512, 384);
		Assert.Equal(2, highFired);
		Assert.Equal(1, lowFired);
	}

	[Fact]
	public void ATouchThatEndsOffTheButtonCancelsItWithoutFiring()
	{
		GameObject box = TestGame.Box("Button", Vector3.zero, new Vector3(100, 100, 1));
		UIButton button = box.AddComponent<UIButton>();
		box.SetActive(true);
		int fired = 0, cancelled = 0;
		button.ButtonFiredResponse += () => fired++;
		button.ButtonCancelResponse += () => cancelled++;

		TestGame.Touch(512, 384, TouchPhase.Began);
		// The touch moves to x 700 and leaves the box before it ends. The test expects that to
		// cancel the button, not fire it.
		TestGame.Touch(700, 384, TouchPhase.Moved);
		TestGame.Touch(700, 384, TouchPhase.Ended);

		Assert.Equal(0, fired);
		Assert.Equal(1, cancelled);
	}

	[Fact]
	public void AToggleButtonGroupLeavesOnlyTheTappedButtonOn()
	{
		GameObject groupObject = new GameObject("Group");
		// The group stays inactive while its buttons are added, so its full list is in place when
		// it is enabled.
		groupObject.SetActive(false);
		ToggleButtonGroup group = groupObject.AddComponent<ToggleButtonGroup>();
		UIToggleButton[] buttons = new UIToggleButton[2];
		for (int i = 0; i < 2; i++)
		{
			// The buttons sit at x -200 and x +200, which screen x 312 and x 712 hit.
			GameObject box = TestGame.Box("Toggle" + i, new Vector3(-200 + 400 * i, 0, 0), new Vector3(100, 100, 1));
			buttons[i] = box.AddComponent<UIToggleButton>();
			buttons[i].m_UIButtonID = i;
			group.m_ToggleBtnList.Add(buttons[i]);
			box.SetActive(true);
		}
		groupObject.SetActive(true);
		TestGame.RunFrames(1);

		TestGame.Tap(712, 384);
		Assert.True(buttons[1].m_ButtonOn);
		Assert.False(buttons[0].m_ButtonOn);

		TestGame.Tap(312, 384);
		Assert.True(buttons[0].m_ButtonOn);
		Assert.False(buttons[1].m_ButtonOn);
	}

	[Fact]
	public void ADragOnASliderSetsItsValue()
	{
		GameObject sliderObject = TestGame.Box("Slider", Vector3.zero, new Vector3(200, 50, 1));
		UISlider slider = sliderObject.AddComponent<UISlider>();
		slider.m_MinBound = new GameObject("Min").transform;
		slider.m_MinBound.position = new Vector3(-100, 0, 0);
		slider.m_MaxBound = new GameObject("Max").transform;
		slider.m_MaxBound.position = new Vector3(100, 0, 0);
		slider.m_Slider = new GameObject("Thumb").transform;
		slider.m_MinValue = 0f;
		slider.m_MaxValue = 10f;
		sliderObject.SetActive(true);
		// The thumb starts at x 0, halfway between the bounds at -100 and 100, so the value is 5
		// on the 0 to 10 range.
		Assert.Equal(5f, slider.CurrentValue, 3);

		TestGame.Touch(512, 384, TouchPhase.Began);
		// A 50-pixel drag to the right puts the thumb at x 50. That is three quarters of the way
		// from -100 to 100, so the value becomes 7.5.
		TestGame.Touch(562, 384, TouchPhase.Moved);
		TestGame.Touch(562, 384, TouchPhase.Ended);

		Assert.Equal(7.5f, slider.CurrentValue, 3);
		Assert.Equal(50f, slider.m_Slider.position.x, 3);
	}

	[Fact]
	public void ADragOnAScrollableViewScrollsItAndItsMomentumStops()
	{
		GameObject viewObject = TestGame.Box("ScrollView", Vector3.zero, new Vector3(200, 200, 1));
		GameObject content = TestGame.Box("Content", Vector3.zero, new Vector3(200, 600, 1), viewObject.transform);
		content.SetActive(true);
		ScrollableView view = viewObject.AddComponent<ScrollableView>();
		view.m_ScrollingObject = content;
		viewObject.SetActive(true);
		TestGame.RunFrames(1);
		// The content is 600 tall inside a 200-tall view and starts with its top at the view's
		// top, 100. Its centre is therefore at 100 - 300 = -200.
		Assert.Equal(-200f, content.transform.position.y, 3);

		TestGame.Touch(512, 384, TouchPhase.Began);
		TestGame.Touch(512, 404, TouchPhase.Moved);
		TestGame.RunFrames(1);
		TestGame.Touch(512, 434, TouchPhase.Moved);
		TestGame.Touch(512, 434, TouchPhase.Ended);
		// The test expects the content at -170 as soon as the touch is released, before any glide.
		Assert.Equal(-170f, content.transform.position.y, 3);

		TestGame.RunFrames(40);
		float glidedTo = content.transform.position.y;
		TestGame.RunFrames(10);
		Assert.True(glidedTo > -100f);
		// The position is the same ten frames apart, which shows the glide has ended, and it
		// stopped above -100.
		Assert.Equal(glidedTo, content.transform.position.y);
	}

	[Fact]
	public void TheMainMenuHidesAndShowsItsPanels()
	{
		GameObject panelObject = new GameObject("Panel");
		UIPanel panel = panelObject.AddComponent<UIPanel>();
		// Hidden, the panel sits 500 above its shown place. The test allows 15 frames for each
		// move to finish.
		panel.m_HiddenPositionDiff = new Vector3(0, 500, 0);
		MainMenuUIController menu = new GameObject("MainMenu").AddComponent<MainMenuUIController>();
		((List<UIPanel>)typeof(MainMenuUIController).GetField("m_Panels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu)).Add(panel);
		TestGame.RunFrames(1);

		menu.Hide();
		TestGame.RunFrames(15);
		Assert.True(panel.IsHidden);
		Assert.Equal(500f, panelObject.transform.localPosition.y, 3);

		menu.Show();
		TestGame.RunFrames(15);
		Assert.False(panel.IsHidden);
		Assert.Equal(0f, panelObject.transform.localPosition.y, 3);
	}

	[Fact]
	public void ThePausePopupOpensItsPanelAndHomeClosesItThroughTheFlowToQuitTheStep()
	{
		ParameterView splash = LaunchWithSplashView();
		PausePanel panel = null;
		TestGame.BuildViewScene("PausePopup", () =>
		{
			GameObject root = new GameObject("PausePopup");
			root.SetActive(false);
			PausePopupView view = root.AddComponent<PausePopupView>();
			GameObject panelObject = new GameObject("PausePanel");
			panelObject.transform.SetParent(root.transform);
			panel = panelObject.AddComponent<PausePanel>();
			// The panel starts closed at y 800. Home is placed at that same spot, so the test
			// expects the centre tap to hit Home once the panel has opened.
			panel.m_ClosedPosition = new Vector2(0, 800);
			panelObject.transform.localPosition = new Vector3(0, 800, 0);
			GameObject home = TestGame.Box("Home", new Vector3(0, 800, 0), new Vector3(100, 100, 1), panelObject.transform);
			panel.m_HomeButton = home.AddComponent<UIButton>();
			panel.m_SubjectsList.Add(panel.m_HomeButton);
			home.SetActive(true);
			view.m_PausePanel = panel;
			// The view observes the panel and the panel observes Home, so a tap on Home travels
			// from button to panel to view to flow.
			view.m_SubjectsList.Add(panel);
			root.SetActive(true);
		});

		FlowManager.Instance.TriggerAction("GO_TO_PAUSE_POPUP", null, null, LoadSceneMode.Additive);
		TestGame.RunFrames(20);
		Assert.Equal("PAUSE_POPUP", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal(SidePanel.eState.OPENED, panel.m_State);
		// The test expects the popup to pause the game, and expects Home to unpause it on the way
		// back.
		Assert.True(PauseManager.Instance.IsPaused);
		Assert.False(FlowManager.Instance.IsBusy);

		TestGame.Tap(512, 384);
		TestGame.RunFrames(20);
		Assert.Equal("SPLASH", FlowManager.Instance.CurrentViewNode.Key);
		// Home reaches the splash view as its QUIT_STEP navigation key.
		Assert.Equal("QUIT_STEP", splash.Parameters["STEP_NAVIGATION_KEY"]);
		Assert.False(PauseManager.Instance.IsPaused);
	}

	[Fact]
	public void TheAudioManagerPlaysLoopsAndStopsSoundsByName()
	{
		// Looping music is still playing five frames later. A non-looping Jingle is expected to
		// have stopped after a single frame.
		AudioManager.Instance.SetMusicAsLooping(true);
		AudioManager.Instance.PlayMusic("Music_MM_Music");
		AudioManager.Instance.PlayLoopingSFX("AMBIANCE", "Cafeteria/Ambiance", 1f);
		TestGame.RunFrames(5);
		Assert.True(AudioManager.Instance.IsPlayingMusic);
		Assert.True(AudioManager.Instance.IsLoopingSFXPlaying("AMBIANCE"));

		AudioManager.Instance.StopLoopingSFX("AMBIANCE");
		// Stopping a looping effect by its name takes effect straight away, without running a
		// frame.
		Assert.False(AudioManager.Instance.IsLoopingSFXPlaying("AMBIANCE"));
		AudioManager.Instance.SetMusicAsLooping(false);
		AudioManager.Instance.PlayMusic("Jingle");
		TestGame.RunFrames(1);
		Assert.False(AudioManager.Instance.IsPlayingMusic);
	}

	private static BoundedText Label(bool isMultiline, string text)
	{
		// A 10 x 3 box. The text's rendered bounds are expected to fit inside it.
		GameObject labelObject = TestGame.Box("Label", Vector3.zero, new Vector3(10, 3, 1));
		labelObject.AddComponent<TextMesh>().text = text;
		labelObject.AddComponent<MeshRenderer>();
		BoundedText label = labelObject.AddComponent<BoundedText>();
		label.m_IsMultiline = isMultiline;
		labelObject.SetActive(true);
		TestGame.RunFrames(1);
		return label;
	}

	[Fact]
	public void BoundedTextKeepsAShortTextAndShrinksALongOneToItsBox()
	{
		BoundedText label = Label(false, "Hi");
		TextMesh mesh = label.GetComponent<TextMesh>();
		Assert.Equal(1f, mesh.characterSize);

		label.UpdateText("Twenty characters ok");
		// The twenty-character line is expected to shrink to character size 0.5, and a short text
		// afterwards brings the size back to 1.
		Assert.Equal(0.5f, mesh.characterSize, 3);

		label.UpdateText("Short");
		Assert.Equal(1f, mesh.characterSize);
	}

	[Fact]
	public void MultilineBoundedTextWrapsALongTextAndShrinksItWhenTheLinesAreTooMany()
	{
		BoundedText label = Label(true, "one two three four five six");
		TextMesh mesh = label.GetComponent<TextMesh>();
		// Multiline text wraps at spaces, which gives two words per line here, and keeps size 1
		// while the lines fit.
		Assert.Equal("one two\nthree four\nfive six", mesh.text);
		Assert.Equal(1f, mesh.characterSize);

		label.UpdateText("one two three four five six seven eight");
		Assert.True(mesh.characterSize < 1f);
		// Eight words need more lines than fit, so the size drops below 1 until the rendered
		// height is 3 or less.
		Assert.True(label.GetComponent<Renderer>().bounds.size.y <= 3f);
	}
}
