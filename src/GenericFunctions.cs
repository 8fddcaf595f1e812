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
	#endregion
}
