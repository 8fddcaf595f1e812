using System.Collections.Generic;

/// <summary>
/// The touch manager's record of one registered component: its priority (higher priorities are asked first),
/// whether a touch it claims is kept from the components below it, whether it follows several touches at once,
/// whether a new touch cancels the ones it holds, and the fingers of the touches it has claimed.
/// </summary>
public class TouchHandler
{
	#region Enums
	public enum Priority
	{
		Lowest,
		Interface1,
		Interface2,
		Interface3,
		Interface4,
		Interface5,
		Interface6
	}
	#endregion

	#region Fields
	public Priority priority;
	public bool m_swallowsTouches = true;
	public bool m_HandleMultipleTouch = true;
	public bool m_CancelPreviousTouches;
	public List<int> m_claimedTouches = new List<int>();

	private TouchableComponent m_Component;
	#endregion

	#region Constructor
	public TouchHandler(TouchableComponent component, Priority handlerPriority)
	{
		m_Component = component;
		priority = handlerPriority;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Ends every claimed touch on the component as cancelled.
	/// </summary>
	public void CancelAllTouches()
	{
		foreach (int fingerId in m_claimedTouches.ToArray())
		{
			m_claimedTouches.Remove(fingerId);
			m_Component.EndTouch(new TouchEvent(fingerId, m_Component.LastPosition), true);
		}
	}

	/// <summary>
	/// Offers a new touch; true when the component claims it.
	/// </summary>
	public bool Began(TouchEvent evt)
	{
		if (!m_HandleMultipleTouch && m_claimedTouches.Count > 0)
		{
			return false;
		}
		if (m_CancelPreviousTouches)
		{
			CancelAllTouches();
		}
		if (!m_Component.BeginTouch(evt))
		{
			return false;
		}
		m_claimedTouches.Add(evt.fingerId);
		return true;
	}

	/// <summary>
	/// Hands on a move of a claimed touch.
	/// </summary>
	public void Moved(TouchEvent evt)
	{
		if (m_claimedTouches.Contains(evt.fingerId))
		{
			m_Component.MoveTouch(evt);
		}
	}

	/// <summary>
	/// Hands on the end of a claimed touch, which is then no longer claimed.
	/// </summary>
	public void Ended(TouchEvent evt, bool cancelled)
	{
		if (m_claimedTouches.Remove(evt.fingerId))
		{
			m_Component.EndTouch(evt, cancelled);
		}
	}
	#endregion
}
