namespace TelraTia.Core.Compatibility
{
	public static class Application
	{
		/// <summary>
		/// Useful for bundle identifier. Returns Unity's application identifier.
		/// </summary>
		/// <see cref="UnityEngine.Application.identifier"/>
		public static string identifier { get { return GetIdentifier(); } }
		
		private static string GetIdentifier()
		{
			return UnityEngine.Application.identifier;
		}
	}
}
