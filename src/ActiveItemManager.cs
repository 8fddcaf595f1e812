using System.Collections;
using System.Collections.Generic;
using TelraTia.JsonUtilities;

/// <summary>
/// The items that are switched off: the data server's "ActiveItemManager" file lists them under "InactiveItems".
/// </summary>
public class ActiveItemManager
{
	#region Fields
	private const string MODULE_KEY = "ActiveItemManager";
	private const string INACTIVE_ITEMS_KEY = "InactiveItems";

	private static ActiveItemManager m_Instance;

	private HashSet<string> m_InactiveItems = new HashSet<string>();
	#endregion

	#region Properties
	public static ActiveItemManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ActiveItemManager();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reads the list from the cached file and asks the server for a new one.
	/// </summary>
	public void Initialize()
	{
		ReadInactiveItems(DataServerClient.Instance.GetJSONFileForKey(MODULE_KEY, OnDataServerRequest));
	}

	public bool IsInactive(string itemName)
	{
		return m_InactiveItems.Contains(itemName);
	}
	#endregion

	#region Private Methods
	private void OnDataServerRequest(DataServerRequest request)
	{
		if (!request.DidError && request.Data != null)
		{
			JSONFile file = UnityEngine.ScriptableObject.CreateInstance<JSONFile>();
			file.ParseFromString(request.Data);
			ReadInactiveItems(file);
		}
	}

	private void ReadInactiveItems(JSONFile file)
	{
		m_InactiveItems.Clear();
		ArrayList items = file.GetObjectValue(INACTIVE_ITEMS_KEY) as ArrayList;
		if (items != null)
		{
			foreach (object item in items)
			{
				m_InactiveItems.Add(item.ToString());
			}
		}
	}
	#endregion
}
