using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game's saved values. They live in the EncryptedSaveFile; a key added with AddEncryptedKey is kept in
/// EncryptedPlayerPrefs instead.
/// </summary>
public class SaveManager
{
	#region Fields
	private const string SAVE_FILE_NAME = "SaveData";
	private const string COMPLETED_GAME_LOOP_KEY = "COMPLETED_GAME_LOOP";

	/// <summary>
	/// Whether the save file's hash takes in the device's identifier.
	/// </summary>
	public static bool m_UseUniqueIdentifierInEncryption = true;

	private static SaveManager m_Instance;

	private EncryptedSaveFile m_SaveFile;
	private HashSet<string> m_EncryptedKeys = new HashSet<string>();
	#endregion

	#region Constructor
	private SaveManager()
	{
	}

	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SaveManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Properties
	/// <summary>
	/// Whether the player has gone once through a whole game loop.
	/// </summary>
	public bool CompletedGameLoop
	{
		get { return Load(COMPLETED_GAME_LOOP_KEY, false); }
		set { Save(COMPLETED_GAME_LOOP_KEY, value); }
	}

	private EncryptedSaveFile SaveFile
	{
		get
		{
			if (m_SaveFile == null)
			{
				Load();
			}
			return m_SaveFile;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reads the save file from disk.
	/// </summary>
	public void Load()
	{
		m_SaveFile = new EncryptedSaveFile(SAVE_FILE_NAME);
		UnityEngine.Debug.Log("SaveManager: save file read");
	}

	/// <summary>
	/// Keeps the key's value in EncryptedPlayerPrefs from now on.
	/// </summary>
	public void AddEncryptedKey(string key)
	{
		m_EncryptedKeys.Add(key);
	}

	public void Save(string key, object value)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			EncryptedPlayerPrefs.SetValue(key, System.Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else
		{
			SaveFile.Save(key, value);
		}
	}

	public void Remove(string key)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			EncryptedPlayerPrefs.RemoveKey(key);
		}
		else
		{
			SaveFile.Remove(key);
		}
	}

	public bool ContainsKey(string key)
	{
		return Load(key, (string)null) != null;
	}

	public string Load(string key, string defaultValue)
	{
		if (m_EncryptedKeys.Contains(key))
		{
			return EncryptedPlayerPrefs.GetValue(key) ?? defaultValue;
		}
		return SaveFile.Load(key, defaultValue);
	}

	public int Load(string key, int defaultValue)
	{
		if (!m_EncryptedKeys.Contains(key))
		{
			return SaveFile.Load(key, defaultValue);
		}
		int value;
		return int.TryParse(Load(key, (string)null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public float Load(string key, float defaultValue)
	{
		if (!m_EncryptedKeys.Contains(key))
		{
			return SaveFile.Load(key, defaultValue);
		}
		float value;
		return float.TryParse(Load(key, (string)null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public bool Load(string key, bool defaultValue)
	{
		bool value;
		return bool.TryParse(Load(key, (string)null), out value) ? value : defaultValue;
	}
	#endregion
}
