using UnityEngine;

/// <summary>
/// The game's two cameras: the main camera that shows the game world (the engine's Camera.main) and the GUI camera
/// that shows the interface.
/// </summary>
public class CameraManager
{
	#region Fields
	private static CameraManager m_Instance;

	private Camera m_MainCamera;
	private Camera m_GUICamera;
	// The tag that makes the main camera the engine's Camera.main.
	private const string MAIN_CAMERA_TAG = "MainCamera";
	#endregion

	#region Properties
	public static CameraManager Instance
	{
		get { return m_Instance; }
	}

	public Camera MainCamera
	{
		get { return m_MainCamera; }
	}

	public Camera GUICamera
	{
		get { return m_GUICamera; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The camera that shows the object: the GUI camera for the UI layer, else the main camera.
	/// </summary>
	public Camera CameraFor(GameObject shownObject)
	{
		return shownObject.layer == LayerMask.NameToLayer("UI") ? m_GUICamera : m_MainCamera;
	}

	/// <summary>
	/// Creates the cameras once, as orthographic cameras that show the screen one unit a pixel.
	/// </summary>
	public static void Init()
	{
		if (m_Instance == null)
		{
			m_Instance = new CameraManager();
			m_Instance.m_MainCamera = CreateCamera("MainCamera", 0);
			m_Instance.m_MainCamera.gameObject.tag = MAIN_CAMERA_TAG;
			m_Instance.m_GUICamera = CreateCamera("GUICamera", 1);
			Debug.Log("CameraManager: main and GUI cameras created");
		}
	}
	#endregion

	#region Private Methods
	private static Camera CreateCamera(string name, float depth)
	{
		GameObject cameraObject = new GameObject(name);
		Object.DontDestroyOnLoad(cameraObject);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2f;
		camera.depth = depth;
		return camera;
	}
	#endregion
}
