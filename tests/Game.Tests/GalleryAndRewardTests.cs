/*
 * Tests the gallery of saved lunch boxes and the reward lookups, each test starting from a reset
 * game. Lunch boxes are saved through the gallery manager as small generated pictures. The
 * singletons are then forgotten, so the next read builds a new manager that has to load the items
 * from what was saved. One test builds the main menu and polaroid scenes, launches the flow, and
 * taps world points after turning them into screen points. Another saves nine boxes to check how
 * many the gallery keeps. The last test checks reward categories and completion with encrypted
 * saving turned off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The gallery of saved lunch boxes, its polaroid, and the lunch box rewards.
/// </summary>
public class GalleryAndRewardTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each test starts from a reset game and not
	/// from what an earlier test left behind.
	/// </summary>
	public GalleryAndRewardTests()
	{
		TestGame.Reset();
	}

	private static Texture2D Picture(Color color)
	{
		// A 4 x 2 texture with a single coloured pixel at (3, 1). The tests only read that pixel
		// back, so its colour shows which picture was stored.
		Texture2D picture = new Texture2D(4, 2);
		picture.SetPixel(3, 1, color);
		picture.Apply();
		return picture;
	}

	private static void SaveLunchbox(string shape, Color color)
	{
		// The first four pictures share the given colour and the fifth is always white.
		GalleryItemManager.Instance.SaveLunchboxPhotosToGallery(shape, Picture(color), Picture(color), Picture(color), Picture(color), Picture(Color.white));
	}

	[Fact]
	public void ASavedLunchboxIsReadBackFromTheGalleryInANewSession()
	{
		SaveLunchbox("Lunchbox3", Color.yellow);

		// Once the singletons are dropped, the next Instance access builds a new manager, so item
		// 0 has to come from the saved data.
		TestGame.ForgetSingletons();
		GalleryItemData item = GalleryItemManager.Instance.GetGalleryItem(0);

		Assert.Single(GalleryItemManager.Instance.GalleryItems);
		// LoadShapeID is called before ShapeID is read, and the test expects it to report success.
		Assert.True(item.LoadShapeID());
		Assert.Equal("Lunchbox3", item.ShapeID);
		Assert.Equal(Color.yellow, item.Thumbnail.GetPixel(3, 1));
		Assert.True(item.LoadFullResolution());
		Assert.Equal(Color.yellow, item.FullResolutionTexture.GetPixel(3, 1));
	}

	private static void Tap(Vector3 world)
	{
		// Turns the world point into screen coordinates so the tap lands on whatever collider is
		// there. Three frames are then run so the flow can react.
		Vector2 screen = RecipeStepTests.Screen(world);
		TestGame.Tap(screen.x, screen.y);
		TestGame.RunFrames(3);
	}

	[Fact]
	public void ALunchboxTappedOnTheCafeteriasShelfShowsItsPhotoInThePolaroidWhoseCloseReturnsToTheShelf()
	{
		CameraManager.Init();
		SaveLunchbox("Lunchbox1", Color.yellow);
		SaveLunchbox("Lunchbox3", new Color(0, 0, 1, 1));
		// The shelf's two slot anchors sit at x -100 and x +100. The test expects the slot at +100
		// to hold the second save, which is the blue one.
		Vector3 secondSlot = new Vector3(100, 0, 0);
		Vector3 closeButton = new Vector3(400, 300, 0);
		TestGame.BuildViewScene("MainMenu", () =>
		{
			GameObject root = new GameObject("MainMenuView");
			// The root is built inactive so every field is set before its components wake, and it
			// is activated at the end.
			root.SetActive(false);
			root.AddComponent<View>();
			LunchboxGalleryController shelf = CafeteriaTests.Child("Shelf", root).AddComponent<LunchboxGalleryController>();
			TestGame.Set(shelf, "m_SlotAnchors", new[] { RecipeStepTests.Anchor("Slot0", -secondSlot, shelf.transform), RecipeStepTests.Anchor("Slot1", secondSlot, shelf.transform) });
			TestGame.Set(shelf, "m_SlotItemPrefab", SchoolYardTests.SlotPrefab());
			root.SetActive(true);
		});
		MeshRenderer photo = null;
		TestGame.BuildViewScene("GalleryPolaroid", () =>
		{
			GameObject root = new GameObject("GalleryPolaroidView");
			root.SetActive(false);
			GalleryPolaroidView polaroid = root.AddComponent<GalleryPolaroidView>();
			photo = root.AddComponent<MeshRenderer>();
			TestGame.Set(polaroid, "m_PhotoRenderer", photo);
			GameObject close = TestGame.Box("CloseButton", closeButton, new Vector3(80, 80, 1), root.transform);
			close.SetActive(true);
			// The polaroid observes the close button, and the button's CLOSE key is what the test
			// expects to send the flow back to MAIN_MENU.
			polaroid.m_SubjectsList.Add(close.AddComponent<UIButton>());
			close.GetComponent<UIButton>().m_ActionKey = "CLOSE";
			root.SetActive(true);
		});
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);

		Tap(secondSlot);
		Assert.Equal("GALLERY_POLAROID", FlowManager.Instance.CurrentViewNode.Key);
		// The polaroid's photo is the tapped slot's texture, so pixel (3, 1) holds the blue of the
		// second save.
		Assert.Equal(new Color(0, 0, 1, 1), ((Texture2D)photo.material.mainTexture).GetPixel(3, 1));

		Tap(closeButton);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(FlowManager.Instance.IsViewOnTheStack("GALLERY_POLAROID"));
	}

	[Fact]
	public void ANinthLunchboxPushesTheOldestOutAndTheOthersMoveDown()
	{
		for (int i = 1; i <= 9; i++)
		{
			// Red values from 0.1 to 0.9 give each of the nine saves its own picture.
			SaveLunchbox("Lunchbox" + i, new Color(i / 10f, 0f, 0f, 1f));
		}

		TestGame.ForgetSingletons();

		// Eight items are kept. The ninth save pushed Lunchbox1 out, so index 0 now holds
		// Lunchbox2.
		Assert.Equal(8, GalleryItemManager.Instance.GalleryItems.Count);
		GalleryItemData oldest = GalleryItemManager.Instance.GetGalleryItem(0);
		oldest.LoadShapeID();
		Assert.Equal("Lunchbox2", oldest.ShapeID);

		// After a removal the others move down: index 0 becomes Lunchbox3 and seven items remain.
		GalleryItemManager.Instance.RemoveFromGallery(0);
		GalleryItemData next = GalleryItemManager.Instance.GetGalleryItem(0);
		next.LoadShapeID(true);
		Assert.Equal("Lunchbox3", next.ShapeID);
		Assert.Equal(7, GalleryItemManager.Instance.GalleryItems.Count);
	}

	[Fact]
	public void ARewardIsItsAchievementsOwnAndCountsOnceItsAchievementIsComplete()
	{
		// Turned off before this test completes any achievement.
		AchievementManager.m_UseEncryptionSaving = false;

		Assert.True(RewardManager.IsAchievement("Lunchbox2"));
		Assert.Equal("SHAPES", RewardManager.GetCategory("Lunchbox2"));
		// An unknown reward gets an empty category and does not throw.
		Assert.Equal(string.Empty, RewardManager.GetCategory("Unknown"));
		Assert.Equal("Lunchboxes/Lunchbox2", RewardManager.GetReward("Lunchbox2").m_IconPath);
		Assert.False(RewardManager.IsAchievementComplete("Lunchbox2"));

		RewardManager.SetAchievementComplete("Lunchbox2");
		Assert.True(RewardManager.IsAchievementComplete("Lunchbox2"));
		// Completing one achievement does not unlock every reward. The test expects
		// UpdateAllRewards(true) to make IsAllRewardsUnlocked true.
		Assert.False(RewardManager.IsAllRewardsUnlocked());

		RewardManager.UpdateAllRewards(true);
		Assert.True(RewardManager.IsAllRewardsUnlocked());
	}
}
