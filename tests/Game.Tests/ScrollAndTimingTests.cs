using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// Scrolling item trays by touch, stoppable coroutines, timers and touch blockers, with the objects built as their
/// scenes would build them.
/// </summary>
public class ScrollAndTimingTests
{
	public ScrollAndTimingTests()
	{
		TestGame.Reset();
		CameraManager.Init();
	}

	private static void Touch(float x, float y, TouchPhase phase)
	{
		TouchManager.Instance.HandleTouch(0, new Vector2(x, y), phase);
	}

	/// <summary>
	/// A horizontal tray of six items 100 apart, over a touch area at the screen centre, with the given snap speed.
	/// </summary>
	private static ScrollItemController Tray(float snapSpeed)
	{
		GameObject area = new GameObject("TouchArea");
		area.SetActive(false);
		area.AddComponent<BoxCollider>().size = new Vector3(1000, 200, 1);
		ScrollItemController tray = new GameObject("Tray").AddComponent<ScrollItemController>();
		for (int i = 0; i < 6; i++)
		{
			GameObject item = new GameObject("Item" + i);
			item.transform.SetParent(tray.transform);
			item.transform.localPosition = new Vector3(100 * i, 0, 0);
			tray.ItemContainers.Add(item);
		}
		tray.ScrollBehaviour = new CustomMomentumScrollBehaviour(tray) { SnapSpeed = snapSpeed };
		area.AddComponent<ScrollTouchController>().m_ScrollItemController = tray;
		area.SetActive(true);
		TestGame.RunFrames(1);
		return tray;
	}

	[Fact]
	public void ADragAlongATrayScrollsItsItemsAndTheirMomentumStops()
	{
		ScrollItemController tray = Tray(0f);

		Touch(512, 384, TouchPhase.Began);
		Touch(492, 384, TouchPhase.Moved);
		TestGame.RunFrames(1);
		Touch(482, 384, TouchPhase.Moved);
		Touch(482, 384, TouchPhase.Ended);
		Assert.Equal(-30f, tray.ItemContainers[0].transform.localPosition.x, 3);

		TestGame.RunFrames(40);
		float glidedTo = tray.ScrollPosition;
		TestGame.RunFrames(5);
		Assert.True(glidedTo > 100f);
		Assert.Equal(glidedTo, tray.ScrollPosition);
		Assert.Equal(100f - glidedTo, tray.ItemContainers[1].transform.localPosition.x, 3);
		Assert.False(tray.IsScrolling);
	}

	[Fact]
	public void AScrollThatEndsOffTheTraysAxisSnapsToTheNearestItem()
	{
		ScrollItemController tray = Tray(600f);

		Touch(512, 384, TouchPhase.Began);
		Touch(492, 384, TouchPhase.Moved);
		TestGame.RunFrames(1);
		Touch(452, 384, TouchPhase.Moved);
		Touch(452, 424, TouchPhase.Moved);
		Touch(452, 424, TouchPhase.Ended);
		Assert.Equal(60f, tray.ScrollPosition, 3);

		TestGame.RunFrames(10);
		Assert.Equal(100f, tray.ScrollPosition, 3);
		Assert.Equal(0f, tray.ItemContainers[1].transform.localPosition.x, 3);
		Assert.False(tray.IsScrolling);
	}
}
