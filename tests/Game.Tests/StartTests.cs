using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	public StartTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void TheLauncherRunsEveryStepAndTheSplashGoesOnToTheMainMenuWithNoInput()
	{
		new GameObject("AppLauncher").AddComponent<AppLauncher>();
		TestGame.RunFrames(4);

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal("SCHOOL_YARD", FlowManager.Instance.LastActiveViewKey);
		Assert.Contains("MainMenu", SceneManager.LoadedSceneNames);
		Assert.Equal("EN", LocalizationManager.Instance.Language);
		Assert.Equal(4, SpecialOrderManager.Instance.SpecialOrders.Count);
		Assert.NotNull(CameraManager.Instance.GUICamera);
	}
}
