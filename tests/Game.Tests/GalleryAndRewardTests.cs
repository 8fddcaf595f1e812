using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The gallery of saved lunch boxes and the lunch box rewards.
/// </summary>
public class GalleryAndRewardTests
{
	public GalleryAndRewardTests()
	{
		TestGame.Reset();
	}

	private static Texture2D Picture(Color color)
	{
		Texture2D picture = new Texture2D(4, 2);
		picture.SetPixel(3, 1, color);
		picture.Apply();
		return picture;
	}

	private static void SaveLunchbox(string shape, Color color)
	{
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery(shape, Picture(color), Picture(color), Picture(color), Picture(color), Picture(Color.white));
	}

	[Fact]
	public void ASavedLunchboxIsReadBackFromTheGalleryInANewSession()
	{
		SaveLunchbox("Lunchbox3", Color.yellow);

		TestGame.ForgetSingletons();
		GalleryItemData item = GalleryItemManager.Instance.GetGalleryItem(0);

		Assert.Single(GalleryItemManager.Instance.GalleryItems);
		Assert.True(item.LoadShapeID());
		Assert.Equal("Lunchbox3", item.ShapeID);
		Assert.Equal(Color.yellow, item.Thumbnail.GetPixel(3, 1));
		Assert.True(item.LoadFullResolution());
		Assert.Equal(Color.yellow, item.FullResolutionTexture.GetPixel(3, 1));
	}

	[Fact]
	public void ANinthLunchboxPushesTheOldestOutAndTheOthersMoveDown()
	{
		for (int i = 1; i <= 9; i++)
		{
			SaveLunchbox("Lunchbox" + i, new Color(i / 10f, 0f, 0f, 1f));
		}

		TestGame.ForgetSingletons();

		Assert.Equal(8, GalleryItemManager.Instance.GalleryItems.Count);
		GalleryItemData oldest = GalleryItemManager.Instance.GetGalleryItem(0);
		oldest.LoadShapeID();
		Assert.Equal("Lunchbox2", oldest.ShapeID);

		GalleryItemManager.Instance.RemoveFromGallery(0);
		GalleryItemData next = GalleryItemManager.Instance.GetGalleryItem(0);
		next.LoadShapeID(true);
		Assert.Equal("Lunchbox3", next.ShapeID);
		Assert.Equal(7, GalleryItemManager.Instance.GalleryItems.Count);
	}

	[Fact]
	public void ARewardIsItsAchievementsOwnAndCountsOnceItsAchievementIsComplete()
	{
		AchievementManager.m_UseEncryptionSaving = false;

		Assert.True(RewardManager.IsAchievement("Lunchbox2"));
		Assert.Equal("SHAPES", RewardManager.GetCategory("Lunchbox2"));
		Assert.Equal(string.Empty, RewardManager.GetCategory("Unknown"));
		Assert.Equal("Lunchboxes/Lunchbox2", RewardManager.GetReward("Lunchbox2").m_IconPath);
		Assert.False(RewardManager.IsAchievementComplete("Lunchbox2"));

		RewardManager.SetAchievementComplete("Lunchbox2");
		Assert.True(RewardManager.IsAchievementComplete("Lunchbox2"));
		Assert.False(RewardManager.IsAllRewardsUnlocked());

		RewardManager.UpdateAllRewards(true);
		Assert.True(RewardManager.IsAllRewardsUnlocked());
	}
}
