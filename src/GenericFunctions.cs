/// <summary>
/// Game-wide helpers.
/// </summary>
public static class GenericFunctions
{
	#region Public Methods
	/// <summary>
	/// Starts the game over: achievements and special order challenges go back to their first state.
	/// </summary>
	public static void ResetGame()
	{
		AchievementManager.Instance.ResetAchievements();
		DynamicOrderManager.Instance.ResetChallenges();
	}

	/// <summary>
	/// Shows the dialog prompt with a localised title and message.
	/// </summary>
	public static void ShowMessageBox(string titleKey, string messageKey)
	{
		TelraTia.BelnoTra.Views.Dialogs.DialogBuilder dialog = new TelraTia.BelnoTra.Views.Dialogs.DialogBuilder();
		dialog.TitleText = titleKey;
		dialog.MessageText = messageKey;
		dialog.IsLocalized = true;
		dialog.ShowDialog();
	}
	#endregion
}
