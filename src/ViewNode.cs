using System.Collections.Generic;

/// <summary>
/// A view of the flow as the flow file describes it: its key, its scene and the actions that lead from it. It is
/// the telemetry context of what happens in the view, named after its key unless a view names it otherwise.
/// </summary>
public class ViewNode : TelemetryContext
{
	#region Fields
	private string m_Key;
	private string m_SceneName;
	private Dictionary<string, string> m_Actions = new Dictionary<string, string>();
	#endregion

	#region Constructor
	public ViewNode(string key, string sceneName)
	{
		m_Key = key;
		m_SceneName = sceneName;
		ContextName = key;
	}
	#endregion

	#region Properties
	public string Key
	{
		get { return m_Key; }
	}

	public string SceneName
	{
		get { return m_SceneName; }
	}

	/// <summary>
	/// Action key to the key of the view it opens.
	/// </summary>
	public Dictionary<string, string> Actions
	{
		get { return m_Actions; }
	}

	/// <summary>
	/// The view component once its scene is loaded; null when the scene holds none.
	/// </summary>
	public View View { get; set; }

	/// <summary>
	/// Whether the view opens in place of the current one (a screen) rather than above it (a popup).
	/// </summary>
	public bool ReplacesCurrent { get; set; }

	/// <summary>
	/// Whether the view, once it has begun to open, closes every view beneath it (the main menu, where a recipe ends
	/// with the recipe still loaded for the view to read).
	/// </summary>
	public bool ClosesViewsBeneath { get; set; }
	#endregion
}
