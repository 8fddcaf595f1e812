// Stand-in for the Swrve resource manager: user resources are downloaded from the server, which is never
// reached here, so UserResources stays null and every attribute read gives the caller's default.
using System.Collections.Generic;
using Swrve.ResourceManager;

/// <summary>
/// Remote resources: resource name to attribute name to value.
/// </summary>
public class SwrveResourceManager
{
	/// <summary>
	/// Null until resources arrive from the server.
	/// </summary>
	public Dictionary<string, SwrveResource> UserResources { get; set; }

	/// <summary>
	/// The resource of that name, or null when there is none.
	/// </summary>
	public SwrveResource GetResource(string resourceId)
	{
		SwrveResource resource = null;
		if (UserResources != null)
		{
			UserResources.TryGetValue(resourceId, out resource);
		}
		return resource;
	}

	/// <summary>
	/// The attribute of the resource converted to T, or the default when there is none.
	/// </summary>
	public T GetResourceAttribute<T>(string resourceId, string attributeName, T defaultValue)
	{
		SwrveResource resource = GetResource(resourceId);
		return resource != null ? resource.GetAttribute(attributeName, defaultValue) : defaultValue;
	}
}
