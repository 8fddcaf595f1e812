using System;
using System.Collections.Generic;

namespace TelraTia.Telemetry.Services.Properties
{
	/// <summary>
	/// The user properties that every service sends, read anew each time.
	/// </summary>
	public static class DefaultDynamicUserProperties
	{
		#region Properties
		public static IDictionary<string, Func<string>> KeyValuePairs
		{
			get
			{
				return new Dictionary<string, Func<string>>
				{
					{ "Language", () => LocalizationManager.Instance.Language }
				};
			}
		}
		#endregion
	}
}
