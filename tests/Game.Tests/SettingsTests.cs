using System.Reflection;
using TelraTia.Settings.Views;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	public SettingsTests()
	{
		TestGame.Reset();
	}

	/// <summary>
	/// A button of the observer's scene at the world position, set in the observer's field of the name.
	/// </summary>
	private static void SceneButton(Observer observer, string field, Vector3 position)
	{
		GameObject box = TestGame.Box(field, position, new Vector3(100, 100, 1), observer.transform);
		UIButton button = box.AddComponent<UIButton>();
		observer.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(observer, button);
		observer.m_SubjectsList.Add(button);
		box.SetActive(true);
	}

	[Fact]
	public void TheMainMenusSettingsButtonOpensTheSettingsWhoseResetButtonResetsACompletedAchievement()
	{
		TestGame.BuildViewScene("MainMenu", () =>
		{
			GameObject menuObject = new GameObject("MainMenuView");
			menuObject.SetActive(false);
			menuObject.AddComponent<View>();
			SceneButton(menuObject.AddComponent<MainMenuUIController>(), "m_SettingsButton", new Vector3(-200, 0, 0));
			menuObject.SetActive(true);
		});
		TestGame.BuildViewScene("Settings", () =>
		{
			GameObject settingsObject = new GameObject("SettingsView");
			settingsObject.SetActive(false);
			SceneButton(settingsObject.AddComponent<SettingsView>(), "m_ResetButton", new Vector3(200, 0, 0));
			settingsObject.SetActive(true);
		});
		new GameObject("AppLauncher").AddComponent<AppLauncher>();
		TestGame.RunFrames(5);
		AchievementManager.Instance.GetAchievements()["FirstRecipe"].IsCompleted = true;

		TestGame.Tap(312, 384);
		TestGame.RunFrames(2);
		Assert.IsType<SettingsView>(FlowManager.Instance.CurrentView);

		TestGame.Tap(712, 384);
		Assert.False(AchievementManager.Instance.IsAchievementCompleted("FirstRecipe"));
	}
}
