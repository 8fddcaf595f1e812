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
		Assert.Equal(2, RateThisAppManager.Instance.GameLoopsCompletedLifetime);
	}

	[Fact]
	public void ThePromptShowsOnceTheLoopsAreReachedAndOnceASession()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(2);
		RateThisAppManager.Instance.InitializeAppId("app.id");

		Assert.False(RateThisAppManager.Instance.TriggerPopup());
		Assert.True(RateThisAppManager.Instance.TriggerPopup());
		TestGame.RunFrames(2);
		Assert.Equal("DIALOG_PROMPT", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(RateThisAppManager.Instance.TriggerPopup());

		RateThisAppManager.Instance.HandleRateItPressed();
		Assert.True(RateThisAppManager.Instance.IsAppRated);
		Assert.Contains("market://details?id=app.id", Application.OpenedUrls);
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
		typeof(RateThisAppPromptStars).GetField("m_Images", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(starsObject.GetComponent<RateThisAppPromptStars>(), images);
		BUIStyleResource style = ScriptableObject.CreateInstance<BUIStyleResource>();
		style.PrimaryColor = new Color(1f, 0.8f, 0f, 1f);

		starsObject.GetComponent<RateThisAppPromptStars>().Style = style;

		Assert.False(starsObject.activeSelf);
		Assert.All(images, image => Assert.Equal(style.PrimaryColor, image.canvasRenderer.GetColor()));
	}
}
