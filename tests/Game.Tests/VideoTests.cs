/*
 * Tests drive the flow manager and video resources through the TestGame harness, which xUnit
 * resets for each test by building a new instance. The video test builds a view scene, launches
 * the flow and triggers the video action. It then runs frames and checks the last recorded native
 * play call, the view count and the flow stack.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelraTia.VideoResources;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VideoTests
{
	public VideoTests()
	{
		TestGame.Reset();
	}

	/// <summary>
	/// Last throws if no PlayFromAsset call was recorded, which fails the test.
	/// </summary>
	private static object[] PlayCall()
	{
		return AndroidJavaObject.AllCalls.Last(call => call.MethodName == "PlayFromAsset").Arguments;
	}

	[Fact]
	public void GoingToTheVideoPlaysTheResourceItIsGivenCountsTheViewAndClosesTheVideoWhenTheMovieEnds()
	{
		TestGame.BuildViewScene("Video", () => new GameObject("VideoView").AddComponent<VideoView>());
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);

		VideoResource streamed = ScriptableObject.CreateInstance<StreamingAssetsVideoResource>();
		FlowManager.Instance.TriggerAction("GO_TO_VIDEO", new Dictionary<string, object> { { VideoView.VIDEO_RESOURCE_KEY, streamed } }, null, LoadSceneMode.Additive);
		// After three frames the asserts expect the menu to be current again and VIDEO off the
		// stack.
		TestGame.RunFrames(3);
		Assert.Equal(new object[] { Path.Combine("NativeMoviePlayer", "Intro.mp4"), Path.Combine("NativeMoviePlayer", "Intro.mp3") }, PlayCall());
		Assert.Equal(1, streamed.ViewCount);
		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(FlowManager.Instance.IsViewOnTheStack("VIDEO"));

		VideoResource appData = ScriptableObject.CreateInstance<AppDataVideoResource>();
		appData.AudioFileName = "Song";
		FlowManager.Instance.TriggerAction("GO_TO_VIDEO", new Dictionary<string, object> { { VideoView.VIDEO_RESOURCE_KEY, appData } }, null, LoadSceneMode.Additive);
		TestGame.RunFrames(3);
		// The app-data resource builds its paths under Application.dataPath, and AudioFileName
		// sets the audio name.
		Assert.Equal(new object[] { Path.Combine(Application.dataPath, "Intro.mov"), Path.Combine(Application.dataPath, "Song.mp3") }, PlayCall());
	}

	[Fact]
	public void AYouTubeResourceGivesItsAddressAndOnlyTheParametersThatDifferFromTheDefaults()
	{
		YouTubeVideoResource video = ScriptableObject.CreateInstance<YouTubeVideoResource>();
		video.VideoId = "abc";

		Assert.Equal("https://www.youtube.com/watch?v=abc", video.URL);
		Hashtable parameters = (Hashtable)TelraTia.JsonUtilities.LandanoJson.jsonDecode(video.Parameters);
		// Sorting the keys keeps the check independent of Hashtable order.
		Assert.Equal(new[] { "autohide", "autoplay", "controls", "disablekb", "fs", "iv_load_policy", "modestbranding", "rel", "showinfo" }, parameters.Keys.Cast<string>().OrderBy(key => key));
	}
}
