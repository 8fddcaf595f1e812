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
}
