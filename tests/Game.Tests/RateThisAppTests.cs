/*
 * Tests the rate-this-app prompt driven through RateThisAppManager. It never opens without
 * internet reachability, and it opens on the second triggered game loop and then not again that
 * session. Its close and rate buttons return through the flow to the main menu, and rating also
 * opens a URL built from the app id. Each test starts from TestGame.Reset. The flow tests set
 * reachability, launch the flow at SPLASH and run frames before calling InitializeAppId.
 */
using System.Collections.Generic;
using System.Reflection;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Styles;
using TelraTia.RateThisApp;
using UnityEngine;
using Xunit;

public class RateThisAppTests
{
	public RateThisAppTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void WithoutInternetThePromptNeverShows()
	{
		RateThisAppManager.Instance.InitializeAppId("app.id");

		Assert.False(RateThisAppManager.Instance.TriggerPopup());
		Assert.False(RateThisAppManager.Instance.TriggerPopup());
		// Each TriggerPopup call still counts a completed game loop even when the prompt is
		// refused, so two calls give a lifetime count of 2.
		Assert.Equal(2, RateThisAppManager.Instance.GameLoopsCompletedLifetime);
	}

	[Fact]
	public void ThePromptShowsOnceTheLoopsAreReachedAndOnceASession()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(4);
		RateThisAppManager.Instance.InitializeAppId("app.id");

		Assert.False(RateThisAppManager.Instance.TriggerPopup());
		// The first call is refused and the second opens the prompt, so with this app id the rule
		// needs two completed loops.
		Assert.True(RateThisAppManager.Instance.TriggerPopup());
		TestGame.RunFrames(2);
		Assert.Equal("DIALOG_PROMPT", FlowManager.Instance.CurrentViewNode.Key);
		// A third call in the same session is refused because the prompt already showed once.
		Assert.False(RateThisAppManager.Instance.TriggerPopup());
	}

	[Fact]
	public void ThePromptStarsStartHiddenAndTakeTheStylesPrimaryColour()
	{
		GameObject starsObject = new GameObject("Stars");
		List<BUIImage> images = new List<BUIImage>();
		for (int i = 0; i < 5; i++)
		{
			images.Add(new GameObject("Star").AddComponent<BUIImage>());
		}
		starsObject.AddComponent<RateThisAppPromptStars>();
		// m_Images is private, so the five images are set by reflection before Style is assigned,
		// and that assignment has to tint every one of them.
		typeof(RateThisAppPromptStars).GetField("m_Images", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(starsObject.GetComponent<RateThisAppPromptStars>(), images);
		BUIStyleResource style = ScriptableObject.CreateInstance<BUIStyleResource>();
		style.PrimaryColor = new Color(1f, 0.8f, 0f, 1f);

		starsObject.GetComponent<RateThisAppPromptStars>().Style = style;

		Assert.False(starsObject.activeSelf);
		Assert.All(images, image => Assert.Equal(style.PrimaryColor, image.canvasRenderer.GetColor()));
	}

	/// <summary>
	/// Adds a 100 by 100 button under the view and stores it in the view's private field "m_" plus
	/// name, so name must match a field such as m_RateButton or m_CloseButton.
	/// </summary>
	private static UIButton PromptButton(string name, Vector3 position, CustomRateThisAppView view)
	{
		GameObject box = TestGame.Box(name, position, new Vector3(100, 100, 1), view.transform);
		UIButton button = box.AddComponent<UIButton>();
		typeof(CustomRateThisAppView).GetField("m_" + name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, button);
		view.m_SubjectsList.Add(button);
		box.SetActive(true);
		return button;
	}

	[Fact]
	public void ThePromptOpensByTheRuleAndItsRateAndCloseButtonsCloseItThroughTheFlow()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		CameraManager.Init();
		TestGame.BuildViewScene("DialogPrompt", () =>
		{
			GameObject viewObject = new GameObject("RateThisAppView");
			// The view object stays inactive until both buttons are wired, so its components wake
			// with the fields already set.
			viewObject.SetActive(false);
			CustomRateThisAppView view = viewObject.AddComponent<CustomRateThisAppView>();
			PromptButton("RateButton", Vector3.zero, view);
			PromptButton("CloseButton", new Vector3(200, 0, 0), view);
			viewObject.SetActive(true);
		});
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(4);
		RateThisAppManager.Instance.InitializeAppId("app.id");

		RateThisAppManager.Instance.TriggerPopup();
		RateThisAppManager.Instance.TriggerPopup();
		TestGame.RunFrames(3);
		Assert.IsType<CustomRateThisAppView>(FlowManager.Instance.CurrentView);

		// The tap at x 712 hits the close button placed 200 to the right of the rate button, so
		// the prompt closes without marking the app rated.
		TestGame.Tap(712, 384);
		TestGame.RunFrames(2);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(RateThisAppManager.Instance.IsAppRated);

		// The dialog is shown again straight through its builder, bypassing the trigger rule and
		// its once-a-session limit.
		new TelraTia.RateThisApp.RateThisAppDialogBuilder().Show();
		TestGame.RunFrames(3);
		TestGame.Tap(512, 384);
		TestGame.RunFrames(2);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.True(RateThisAppManager.Instance.IsAppRated);
		Assert.Contains("market://details?id=app.id", Application.OpenedUrls);
	}
}
