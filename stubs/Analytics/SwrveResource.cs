// Stand-in for the Swrve plug-in's remote resource: one resource's attributes as the server sent them.
using System;
using System.Collections.Generic;

namespace Swrve.ResourceManager
{
	/// <summary>
	/// One remote resource: attribute name to value.
	/// </summary>
	public class SwrveResource
	{
		public Dictionary<string, string> Attributes = new Dictionary<string, string>();

		/// <summary>
		/// The attribute converted to T, or the default when there is none.
		/// </summary>
		public T GetAttribute<T>(string attributeName, T defaultValue)
		{
			string value;
			if (Attributes.TryGetValue(attributeName, out value))
			{
				return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
			}
			return defaultValue;
		}
	}
}
