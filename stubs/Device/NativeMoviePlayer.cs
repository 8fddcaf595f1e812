// Stand-in for the native movie player plug-in's front: it hands a video resource to the Android worker, which
// reaches the device's player through the engine's Java bridge; no movie plays here, and each ends at once, as a skip
// would.
using System;
using System.Collections;
using TelraTia.VideoResources;
using UnityEngine;

/// <summary>
/// Plays a video resource full screen.
/// </summary>
public static class NativeMoviePlayer
{
	public enum eScaleType
	{
		NONE,
		FIT_BEST,
		FIT_HEIGHT,
		FIT_WIDTH,
		FULLSCREEN
	}

	/// <summary>
	/// The plug-in's folder in the streaming assets.
	/// </summary>
	public const string MODULE_KEY = "NativeMoviePlayer";

	public const string STREAMING_ASSETS_PATH = "Assets/StreamingAssets/" + MODULE_KEY;

	/// <summary>
	/// The YouTube developer key: none here.
	/// </summary>
	public static string DevKey = string.Empty;

	/// <summary>
	/// Sets the player up from the resource and plays it: a local file by its paths, a YouTube video by its id, any
	/// other address by its URL.
	/// </summary>
	public static void Play(VideoResource resource, Action onComplete)
	{
		NativeMoviePlayerWorker_Android.ScaleType = (eScaleType)resource.ScaleType;
		NativeMoviePlayerWorker_Android.UseSkipButton = resource.UseSkipButton;
		NativeMoviePlayerWorker_Android.SkipDelay = resource.SkipDelay;
		NativeMoviePlayerWorker_Android.UseSeparateAudioFile = resource.UseSeparateAudioFile;
		LocalVideoResource local = resource as LocalVideoResource;
		YouTubeVideoResource youTube = resource as YouTubeVideoResource;
		if (local != null)
		{
			NativeMoviePlayerWorker_Android.Play(local.VideoFilePath, local.AudioFilePath, MODULE_KEY);
		}
		else if (youTube != null)
		{
			NativeMoviePlayerWorker_Android.PlayYouTubeVideo(youTube.VideoId, MODULE_KEY, youTube.Parameters);
		}
		else if (resource is HTTPVideoResource)
		{
			NativeMoviePlayerWorker_Android.PlayURL(((HTTPVideoResource)resource).URL, MODULE_KEY);
		}
		Debug.Log("NativeMoviePlayer (stand-in): " + resource.VideoFileName + " handed to the device player");
		FlowManager.Instance.StartCoroutine(EndMovie(resource, onComplete));
	}

	/// <summary>
	/// Ends the movie on the next frame, as the device's player calls back when a movie is skipped: the view is
	/// counted, the resource's action goes through the flow, and onComplete is called.
	/// </summary>
	private static IEnumerator EndMovie(VideoResource resource, Action onComplete)
	{
		yield return null;
		resource.ViewCount++;
		FlowManager.Instance.TriggerAction(resource.OnSkipOrCompleteAction, null, null, resource.LoadingMode);
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
