namespace TelraTia.VideoResources
{
	/// <summary>
	/// Abstract subclass of VideoResource for use with media reached by URL. 
	/// </summary>
	public abstract class HTTPVideoResource : VideoResource
	{		
		public string URL
		{
			get { return GetURL(); }
		}

		protected abstract string GetURL();
	}
}
