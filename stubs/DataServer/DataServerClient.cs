// Stand-in for the data server client: the server is never reachable here. Every request fails at once with
// NO_CONNECTION through its callback; files come from the on-device cache (what an earlier download left
// under persistentDataPath/DataServer), else from the copy that ships with the game (Resources/DataServer), else empty.
using System;
using System.IO;
using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// Fetches the game's remote files by key.
/// </summary>
public class DataServerClient
{
	public enum eRequestError
	{
		OK,
		NO_CONNECTION
	}

	private const string CACHE_FOLDER = "DataServer";

	private static DataServerClient m_Instance;
	private string m_AppName = string.Empty;

	public static DataServerClient Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new DataServerClient();
			}
			return m_Instance;
		}
	}

	public void Initialize(string appName, string language, Action onInitialized)
	{
		m_AppName = appName;
		Debug.Log("DataServerClient (stand-in): " + appName + " (" + language + "), the server is not reachable");
		if (onInitialized != null)
		{
			onInitialized();
		}
	}

	/// <summary>
	/// The cached file for the key, else the one shipped with the game, else an empty one; asks the server for a new
	/// copy, whose answer reaches the callback.
	/// </summary>
	public JSONFile GetJSONFileForKey(string key, DataServerRequest.DataServerRequestCallback callback)
	{
		JSONFile file = CachedJSONFileForKey(key) ?? ShippedJSONFileForKey(key) ?? ScriptableObject.CreateInstance<JSONFile>();
		DataServerRequest request = new DataServerRequest();
		request.Key = key;
		request.Name = m_AppName;
		request.dataServerRequestCallback = callback;
		request.Send();
		return file;
	}

	/// <summary>
	/// The file last downloaded for the key; null when none was.
	/// </summary>
	public JSONFile CachedJSONFileForKey(string key)
	{
		string path = Path.Combine(Application.persistentDataPath, CACHE_FOLDER, key + ".json");
		if (!File.Exists(path))
		{
			return null;
		}
		JSONFile file = ScriptableObject.CreateInstance<JSONFile>();
		file.ParseFromString(File.ReadAllText(path));
		return file;
	}

	/// <summary>
	/// The file for the key that ships with the game; null when none does.
	/// </summary>
	private JSONFile ShippedJSONFileForKey(string key)
	{
		TextAsset shipped = Resources.Load(CACHE_FOLDER + "/" + key) as TextAsset;
		if (shipped == null)
		{
			return null;
		}
		JSONFile file = ScriptableObject.CreateInstance<JSONFile>();
		file.ParseFromString(shipped.text);
		return file;
	}

	/// <summary>
	/// Sends a request: with no server to reach it fails at once.
	/// </summary>
	public void Request(DataServerRequest request)
	{
		request.IsSent = true;
		request.SetError(eRequestError.NO_CONNECTION, "The data server is not reachable");
		request.RequestComplete();
	}
}
