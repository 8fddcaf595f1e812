// Stand-in for the Swrve SDK object: initialised flag and the resource manager.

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
}
