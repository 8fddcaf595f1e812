using System;
using System.Security;

/// <summary>
/// An action that a recipe step runs on one of the recipe's items at a time of the step, as its element of the
/// recipe file gives it: &lt;Action type="Copy" item="Bowl" time="START"/&gt;. The step view runs Copy, Reset,
/// UpdateState and Destroy.
/// </summary>
public class RecipeAction
{
	#region Types
	/// <summary>
	/// When the action runs: when the step's items start to show, once they are shown, when the player finishes the
	/// step, or when the step's view goes away.
	/// </summary>
	public enum eActionTime
	{
		START,
		DISPLAY_COMPLETED,
		END,
		DESTROY
	}
	#endregion

	#region Fields
	private string m_ActionType;
	private string m_ItemID;
	private eActionTime m_ActionTime;
	#endregion

	#region Constructor
	public RecipeAction(SecurityElement element)
	{
		m_ActionType = element.Attribute("type");
		m_ItemID = element.Attribute("item");
		m_ActionTime = (eActionTime)Enum.Parse(typeof(eActionTime), element.Attribute("time"));
	}
	#endregion

	#region Properties
	public string ActionType
	{
		get { return m_ActionType; }
	}

	/// <summary>
	/// The ID of the recipe component the action runs on.
	/// </summary>
	public string ItemID
	{
		get { return m_ItemID; }
	}

	public eActionTime ActionTime
	{
		get { return m_ActionTime; }
	}
	#endregion
}
