// Stand-in for the Swrve resource manager: user resources are downloaded from the server, which is never
// reached here, so UserResources stays null and every attribute read gives the caller's default.
using System;
using System.Collections.Generic;

/// <summary>
/// Remote resources: resource name to attribute name to value.
/// </summary>
public class SwrveResourceManager
{
	/// <summary>
	/// Null until resources arrive from the server.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> UserResources { get; set; }

	/// <summary>
	/// The attribute of the resource converted to T, or the default when there is none.
	/// </summary>
	public T GetResourceAttribute<T>(string resourceId, string attributeName, T defaultValue)
	{
		Dictionary<string, string> resource;
		string value;
		if (UserResources != null && UserResources.TryGetValue(resourceId, out resource) && resource.TryGetValue(attributeName, out value))
		{
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
		return defaultValue;
	}
}
