using UnityEngine;

namespace TelraTia.VideoResources
{
	/// <summary>
	/// Abstract subclass of VideoResource for use with local media files. 
	/// </summary>
	public abstract class LocalVideoResource : VideoResource
	{				
		public string AudioFilePath
		{
			get { return GetAudioPath(); }
		}
		
		public string VideoFilePath
		{
			get { return GetVideoPath(); }
		}

		protected abstract string GetAudioPath();

		protected abstract string GetVideoPath();
	}
}
