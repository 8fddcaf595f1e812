using System.IO;
using UnityEngine;

namespace TelraTia.VideoResources
{
	/// <summary>
	/// Video resource whose video and audio files live in the app's data folder.
	/// </summary>
	[CreateAssetMenu(fileName = "AppDataVideoResource",
	                 menuName = "ScriptableObjects/Video/AppDataVideoResource", 
	                 order = 0)]
	public class AppDataVideoResource : LocalVideoResource
	{
		protected override string GetAudioPath()
		{
			string fileName = GetAudioFileName();
			string result = Path.Combine(Application.dataPath, string.Format("{0}.mp3", fileName));
			return result;
		}
		
		protected override string GetVideoPath()
		{
			string fileName = m_VideoFileName;
			string result = Path.Combine(Application.dataPath, string.Format("{0}.mov", fileName));
			return result;
		}
	}
}
