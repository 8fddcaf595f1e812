using System.Collections.Generic;
using TelraTia.Telemetry.Services;
using UnityEngine;
using Xunit;

public class TelemetryTests
{
	private static readonly Dictionary<string, string> SOUP = new Dictionary<string, string> { { "Recipe", "Soup" } };

	public TelemetryTests()
	{
		TestGame.Reset();
	}

	private static SwrveTelemetryService StartServices()
	{
		Telemetry.Initialize();
		SwrveComponent.Instance.Initialize();
		Assert.NotNull(Object.FindObjectOfType<MixpanelTelemetryService>());
		return Object.FindObjectOfType<SwrveTelemetryService>();
	}

	[Fact]
	public void TheFrontStartsTheServicesAndATimedEventIsReportedWhenItEnds()
	{
		SwrveTelemetryService swrve = StartServices();
		swrve.StartTimedEvent("Cooking", SOUP);
		TestGame.RunFrames(10);
		swrve.EndTimedEvent("Cooking", SOUP);

		Assert.Contains("SwrveSDK (stand-in): event Cooking (Recipe=Soup) not sent", Debug.History);
	}

	[Fact]
	public void ARunningTimerIsSavedOnPauseAndEndsInTheNextSessionButAnUnreadableRecordIsReported()
	{
		StartServices().StartTimedEvent("Cooking", SOUP);
		TestGame.RunFrames(10);
		EngineLoop.PauseApplication(true);
		EngineLoop.Reset();
		TestGame.ForgetSingletons();

		StartServices().EndTimedEvent("Cooking", SOUP);
		Assert.Contains("SwrveSDK (stand-in): event Cooking (Recipe=Soup) not sent", Debug.History);

		SaveManager.Instance.Save("TelemetrySwrve", "[{\"EventName\":\"Cooking\"}]");
		EngineLoop.Reset();
		TestGame.ForgetSingletons();
		SwrveComponent.Instance.Initialize();
		Telemetry.Initialize();
		Assert.Contains("SwrveSDK (stand-in): event TimedEventsLoadValidationFailed not sent", Debug.History);
	}
}
