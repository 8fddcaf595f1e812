// Stand-in for the Swrve SDK object: initialised flag and the resource manager; events and user updates are sent
// nowhere and leave a log line.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SDK's state.
/// </summary>
public class SwrveSDK
{
	private SwrveResourceManager m_ResourceManager = new SwrveResourceManager();

	public bool Initialised { get; set; }

	public SwrveResourceManager ResourceManager
	{
		get { return m_ResourceManager; }
	}

	public void NamedEvent(string name, Dictionary<string, string> payload)
	{
		Debug.Log("SwrveSDK (stand-in): event " + name + " not sent");
	}

	public void UserUpdate(Dictionary<string, string> attributes)
	{
		Debug.Log("SwrveSDK (stand-in): " + attributes.Count + " user properties not sent");
	}
}
