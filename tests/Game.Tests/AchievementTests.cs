/*
 * Tests that completing FirstRecipe unlocks SecondRecipe, and that the completion, the unlock and
 * a sticker reward's icon path still hold once the singletons are dropped and the manager is
 * fetched again, with encryption saving off.
 */
using Xunit;

public class AchievementTests
{
	public AchievementTests()
	{
		TestGame.Reset();
		AchievementManager.m_UseEncryptionSaving = false;
	}

	[Fact]
	public void CompletingAnAchievementUnlocksTheNextAndBothStayAfterAReload()
	{
		Assert.True(AchievementManager.Instance.IsAchievementLocked("SecondRecipe"));

		// Setting the flag on the entry from GetAchievements is all this test does to complete it,
		// and the next assert already sees SecondRecipe unlocked.
		AchievementManager.Instance.GetAchievements()["FirstRecipe"].IsCompleted = true;
		Assert.False(AchievementManager.Instance.IsAchievementLocked("SecondRecipe"));

		TestGame.ForgetSingletons();

		Assert.True(AchievementManager.Instance.IsAchievementCompleted("FirstRecipe"));
		Assert.False(AchievementManager.Instance.IsAchievementLocked("SecondRecipe"));
		Assert.Equal("Stickers/StickerHeart", AchievementManager.Instance.GetReward("StickerHeart").m_IconPath);
	}
}
