// Stand-in for the movie player's Java class com.NativeMoviePlayer.MoviePlayerController on the Android device,
// reached through the engine's AndroidJavaObject (which records each call): the APK's assets are the build's
// streaming assets; nothing is shown.
using System.IO;
using UnityEngine;

namespace com.NativeMoviePlayer
{
	/// <summary>
	/// The device's movie player.
	/// </summary>
	public class MoviePlayerController
	{
		public void SetBooleanVariable(int variable, bool value) { }

		public void SetDelayValue(int milliseconds) { }

		public void SetUnityObjectName(string name) { }

		public void SetScale(int scale) { }

		public void SetYouTubeVideoParameters(string parameters) { }

		public void PlayFromAsset(string videoPath, string audioPath) { }

		public void PlayYouTubeVideo(string videoId, string devKey) { }

		public void PlayURL(string url) { }

		/// <summary>
		/// Whether the asset is packed in the build.
		/// </summary>
		public bool AssetExists(string path)
		{
			return path != null && File.Exists(Path.Combine(Application.streamingAssetsPath, path));
		}
	}
}
