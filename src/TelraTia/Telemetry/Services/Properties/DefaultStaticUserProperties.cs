using System.Collections.Generic;

namespace TelraTia.Telemetry.Services.Properties
{
	/// <summary>
	/// The user properties that every service sends, fixed for the session.
	/// </summary>
	public static class DefaultStaticUserProperties
	{
		#region Properties
		public static IDictionary<string, string> KeyValuePairs
		{
			get
			{
				return new Dictionary<string, string>
				{
					{ "AppId", Core.Compatibility.Application.identifier },
					{ "Platform", UnityEngine.Application.platform.ToString() }
				};
			}
		}
		#endregion
	}
}
