/*
 * Resolves the video and audio paths of a resource packaged under the movie player's module folder
 * in streaming assets. The video path is MODULE_KEY/<VideoFileName>.mp4, built without any
 * existence check. The audio name is m_AudioFileName, or the video name when that is empty, and it
 * is searched by language. For each extension in turn, the search probes the current, base and
 * fallback language suffixes and then the bare name through
 * NativeMoviePlayerWorker_Android.AssetExists. It returns the first match relative to MODULE_KEY,
 * or null.
 */
using System.IO;
using UnityEngine;

namespace TelraTia.VideoResources
{
	/// <summary>
	/// Video resource whose video and audio files live in the movie player module directory
	/// of the streaming assets folder.
	/// </summary>
	[CreateAssetMenu(fileName = "StreamingAssetsVideoResource",
	                 menuName = "ScriptableObjects/Video/StreamingAssetsVideoResource", 
	                 order = 0)]
	public class StreamingAssetsVideoResource : LocalVideoResource
	{
		private static readonly string STREAMING_ASSETS_PATH = 
			"Assets/StreamingAssets/NativeMoviePlayer";

		protected override string GetAudioPath()
		{
			string fileName = GetAudioFileName();

			string result = GetAudioFilePath(fileName);

			return result;
		}
		
		protected override string GetVideoPath()
		{
			string fileName = m_VideoFileName;
			string result = GetVideoFilePath(fileName);
			return result;
		}
		
		/// <summary>
		/// Gets the localized audio file path, trying MP3 and then WAV files.
		/// </summary>
		/// <returns>The audio file path.</returns>
		private static string GetAudioFilePath(string fileName)
		{			
			// Order matters: every language variant of the MP3 is tried before any WAV, so
			// Intro.mp3 wins over Intro_fr.wav.
			var supportedAudioFileTypes = new[] { "MP3", "WAV" };
			string result = GetAndroidLocalizedFilePath(fileName, supportedAudioFileTypes);

			return result;
		}

		private static string GetVideoFilePath(string fileName)
		{
			// No localization and no existence check: the name Intro gives MODULE_KEY/Intro.mp4.
			string result = Path.Combine(NativeMoviePlayer.MODULE_KEY, 
			                             string.Format("{0}.mp4", fileName));
			
			return result;
		}

		#region Localization Utilities

		/// <summary>
		/// Returns the absolute path under Application.streamingAssetsPath/MODULE_KEY. Through
		/// relativeFilePath it also gives the same file name combined with
		/// NativeMoviePlayer.STREAMING_ASSETS_PATH. A null language means no suffix.
		/// </summary>
		private static string GetAbsoluteFilePath( out string relativeFilePath,
		                                          string movieFilename, 
		                                          string fileExtension, 
		                                          string language = null )
		{
			string moduleFolder = Path.Combine(Application.streamingAssetsPath, 
			                                   NativeMoviePlayer.MODULE_KEY);

			string filename = null;

			if( language == null )
			{
				filename= string.Format( "{0}.{1}", movieFilename, fileExtension );
			}
			else
			{
				filename = string.Format( "{0}_{1}.{2}", movieFilename, language, fileExtension );
			}			

			relativeFilePath = Path.Combine(NativeMoviePlayer.STREAMING_ASSETS_PATH, filename);

			return Path.Combine(moduleFolder, filename);
		}
		
		/// <summary>
		/// Uses the same search order as GetAndroidLocalizedFilePath, but tests absolute paths with
		/// File.Exists and returns the relative path of the first hit, or null.
		/// </summary>
		private static string GetLocalizedFilePath( string fileName, 
		                                           string[] supportedFileTypes )
		{
			string language = LocalizationManager.Instance.Language;
			string baseLanguage = LocalizationManager.Instance.BaseLanguage;
			string baseLanguageFallback = LocalizationManager.Instance.BaseLanguageFallback;

			foreach (string supportedAudioFileType in supportedFileTypes) 
			{
				string extension = supportedAudioFileType.ToLower();

				string relativePath;
				string audioFilePath = GetAbsoluteFilePath(out relativePath,
				                                           fileName, extension, language);
				if (!File.Exists(audioFilePath))
				{
					audioFilePath = GetAbsoluteFilePath(out relativePath, 
					                                    fileName, extension, baseLanguage);
				}
				if (!File.Exists(audioFilePath))
				{
					audioFilePath = GetAbsoluteFilePath(out relativePath, 
					                                    fileName, extension, baseLanguageFallback);
				}
				if (!File.Exists(audioFilePath))
				{
					// Try with the file name alone
					audioFilePath = GetAbsoluteFilePath(out relativePath, 
					                                    fileName, extension, null);
				}
				
				if (File.Exists(audioFilePath))
				{
					return relativePath;
				}
			}
			
			return null;
		}
				
		private static string GetAndroidLocalizedFilePath( string fileName, 
		                                                  string[] supportedFileTypes )
		{
			string language = LocalizationManager.Instance.Language;
			string baseLanguage = LocalizationManager.Instance.BaseLanguage;
			string baseLanguageFallback = 
				LocalizationManager.Instance.BaseLanguageFallback;
			
			foreach (string supportedAudioFileType in supportedFileTypes) 
			{
				// ToLower turns MP3 into mp3, so files are looked up with lowercase extensions.
				string extension = supportedAudioFileType.ToLower();

				// Example for Intro, with language fr and base language en: Intro_fr.mp3,
				// Intro_en.mp3, Intro_<fallback>.mp3, Intro.mp3, then the same four with .wav,
				// each under MODULE_KEY.
				string audioFilePath = GetAndroidFilePath(fileName, extension, language);
		
				// Each guard re-tests the current candidate, so a hit stops further substitution
				// and the final check returns it. A hit on the first name costs two AssetExists
				// calls; a total miss costs five per extension.
				if (!NativeMoviePlayerWorker_Android.AssetExists(audioFilePath))
				{
					audioFilePath = GetAndroidFilePath(fileName, extension, baseLanguage);
				}
				if (!NativeMoviePlayerWorker_Android.AssetExists(audioFilePath))
				{
					audioFilePath = GetAndroidFilePath(fileName, extension, 
					                                   baseLanguageFallback);
				}
				if (!NativeMoviePlayerWorker_Android.AssetExists(audioFilePath))
				{
					audioFilePath = GetAndroidFilePath(fileName, extension, null);
				}
				
				if (NativeMoviePlayerWorker_Android.AssetExists(audioFilePath))
				{
					return audioFilePath;
				}
			}
			
			// No extension matched, so AudioFilePath is null for this resource.
			return null;
		}
		
		private static string GetAndroidFilePath( string movieFilename, 
		                                         string fileExtension, 
		                                         string language = null )
		{
			string filename = null;
			
			// A null language, such as an unset base language, yields the bare name, so that probe
			// repeats the last step.
			if( language == null )
			{
				filename = string.Format( "{0}.{1}", movieFilename, fileExtension );
			}
			else
			{
				filename = string.Format( "{0}_{1}.{2}", movieFilename, language, 
				                         fileExtension );
			}
			
			return Path.Combine(NativeMoviePlayer.MODULE_KEY,filename);
		}
		#endregion
	}
}
