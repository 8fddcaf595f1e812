/// <summary>
/// One thing a special order asks for: a type (the recipe or an item category), its value and its icon.
/// </summary>
public class SpecialOrderRequest
{
	#region Fields
	private string m_RequestType;
	private string m_RequestValue;
	private string m_IconPath;
	private int m_SortKey;
	private bool m_IsAccomplished;
	#endregion

	#region Constructor
	public SpecialOrderRequest(string requestType, string requestValue, string iconPath, int sortKey)
	{
		m_RequestType = requestType;
		m_RequestValue = requestValue;
		m_IconPath = iconPath;
		m_SortKey = sortKey;
	}
	#endregion

	#region Properties
	public string RequestType
	{
		get { return m_RequestType; }
	}

	public string RequestValue
	{
		get { return m_RequestValue; }
	}

	public string IconPath
	{
		get { return m_IconPath; }
	}

	/// <summary>
	/// Where the request stands when the order's requests are sorted.
	/// </summary>
	public int SortKey
	{
		get { return m_SortKey; }
	}

	/// <summary>
	/// Whether the player has done what the request asks.
	/// </summary>
	public bool IsAccomplished
	{
		get { return m_IsAccomplished; }
		set { m_IsAccomplished = value; }
	}
	#endregion
}
