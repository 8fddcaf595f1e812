/*
 * Drives scroll trays, stoppable coroutines, a timer and a touch blocker by feeding touches
 * straight to TouchManager and stepping frames, then reads back positions and counters. A tray's
 * touch area hands each drag to its ScrollItemController. Its ScrollPosition grows as a finger
 * moves left, and each item sits at its own offset minus that position. Each test resets the game
 * and the camera first, so every touch maps onto the same screen.
 */
using System.Collections;
using TelraTia.Extensions;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// Scrolling item trays by touch, stoppable coroutines, timers and touch blockers, with the objects built as their
/// scenes would build them.
/// </summary>
public class ScrollAndTimingTests
{
	/// <summary>
	/// Its Update is the only thing that advances the timer, one step per frame.
	/// </summary>
	private class TimerOwner : MonoBehaviour
	{
		public Timer m_Timer;

		private void Update()
		{
			m_Timer.Update();
		}
	}

	public ScrollAndTimingTests()
	{
		TestGame.Reset();
		CameraManager.Init();
	}

	/// <summary>
	/// Finger 0 at screen pixels; (512, 384) is the centre that the touch areas and the blocker
	/// cover.
	/// </summary>
	private static void Touch(float x, float y, TouchPhase phase)
	{
		TouchManager.Instance.HandleTouch(0, new Vector2(x, y), phase);
	}

	/// <summary>
	/// A horizontal tray of six items 100 apart, over a touch area at the screen centre, with the given snap speed.
	/// </summary>
	private static ScrollItemController Tray(float snapSpeed)
	{
		// The area stays inactive until the controller knows its tray, so its components start up
		// fully wired.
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
		// A snap speed of 0 leaves the tray wherever its momentum stops.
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
		// Two moves of -20 and -10 pixels scroll the tray by 30, so the first item goes from 0 to
		// -30.
		Assert.Equal(-30f, tray.ItemContainers[0].transform.localPosition.x, 3);

		TestGame.RunFrames(40);
		float glidedTo = tray.ScrollPosition;
		TestGame.RunFrames(5);
		Assert.True(glidedTo > 100f);
		Assert.Equal(glidedTo, tray.ScrollPosition);
		// The second item sits at its offset of 100 minus the scroll position.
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
		// The last move leaves the horizontal axis. The 60 pixels of drag then snap to the nearest
		// item, at 100.
		Touch(452, 424, TouchPhase.Moved);
		Touch(452, 424, TouchPhase.Ended);
		Assert.Equal(60f, tray.ScrollPosition, 3);

		TestGame.RunFrames(10);
		Assert.Equal(100f, tray.ScrollPosition, 3);
		Assert.Equal(0f, tray.ItemContainers[1].transform.localPosition.x, 3);
		Assert.False(tray.IsScrolling);
	}

	private static IEnumerator Count(int[] counter)
	{
		while (true)
		{
			counter[0]++;
			yield return null;
		}
	}

	private static IEnumerator Outer(int[] counter)
	{
		yield return Count(counter);
	}

	[Fact]
	public void AStoppedCoroutineRunsNoMoreAndANestedOneStopsWhatItWaitsFor()
	{
		MonoBehaviour owner = new GameObject("Owner").AddComponent<TimerOwner>();
		// Disabled so that its Update, which would read an unset timer, never runs; the coroutines
		// still run.
		owner.enabled = false;
		int[] plain = { 0 }, nested = { 0 };
		StoppableCoroutine plainCoroutine = owner.StartStoppableCoroutine(Count(plain));
		StoppableCoroutine nestedCoroutine = owner.StartStoppableCoroutine(Outer(nested), true);
		TestGame.RunFrames(2);
		// The first step runs at start and one more runs each frame, so two frames give a count of
		// 3.
		Assert.Equal(3, plain[0]);
		Assert.Equal(3, nested[0]);

		plainCoroutine.Stop();
		// Stopping the outer coroutine also stops the Count it is waiting on.
		nestedCoroutine.Stop();
		TestGame.RunFrames(3);
		Assert.Equal(3, plain[0]);
		Assert.Equal(3, nested[0]);
	}

	[Fact]
	public void ATimerFiresOnceAfterItsTimeAndAStoppedOneDoesNot()
	{
		TimerOwner owner = new GameObject("Owner").AddComponent<TimerOwner>();
		owner.m_Timer = new Timer(0.5f);
		int done = 0;
		owner.m_Timer.m_OnDone += () => done++;
		owner.m_Timer.Start();
		// With a time of 0.5 seconds, 14 frames fall short and 24 reach it.
		TestGame.RunFrames(14);
		Assert.Equal(0, done);
		TestGame.RunFrames(10);
		Assert.Equal(1, done);
		Assert.Equal(1f, owner.m_Timer.Ratio);

		// A restarted timer that is stopped after 5 frames never fires.
		owner.m_Timer.Start();
		TestGame.RunFrames(5);
		owner.m_Timer.Stop();
		TestGame.RunFrames(20);
		Assert.Equal(1, done);
	}

	[Fact]
	public void ATouchBlockerOverAButtonKeepsItFromFiringUntilItsColliderIsOff()
	{
		GameObject buttonObject = new GameObject("Button");
		buttonObject.SetActive(false);
		buttonObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		UIButton button = buttonObject.AddComponent<UIButton>();
		buttonObject.SetActive(true);
		int fired = 0;
		button.ButtonFiredResponse += () => fired++;
		GameObject blocker = new GameObject("Blocker");
		blocker.AddComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
		blocker.AddComponent<TouchBlocker>();
		TestGame.RunFrames(1);

		Touch(512, 384, TouchPhase.Began);
		Touch(512, 384, TouchPhase.Ended);
		Assert.Equal(0, fired);

		// With the blocker's collider off, the same tap reaches the button.
		blocker.GetComponent<BoxCollider>().enabled = false;
		Touch(512, 384, TouchPhase.Began);
		Touch(512, 384, TouchPhase.Ended);
		Assert.Equal(1, fired);
	}
}
