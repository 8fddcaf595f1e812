using System.Collections.Generic;
using System.Linq;
using TelraTia.Touches;
using UnityEngine;

/// <summary>
/// The source of touches: the player and the tests feed it each touch of each finger, and it hands them to the
/// registered touch handlers. A touch that begins is offered from the highest priority down (in the order of
/// registration within a priority) until a handler that swallows touches claims it; its moves and end go to the
/// handlers that claimed it.
/// </summary>
public class TouchManager : SingletonComponent<TouchManager>
{
	#region Fields
	private List<TouchHandler> m_Handlers = new List<TouchHandler>();
	#endregion

	#region Public Methods
	public void AddHandler(TouchHandler handler)
	{
		m_Handlers.Add(handler);
	}

	public void RemoveHandler(TouchHandler handler)
	{
		m_Handlers.Remove(handler);
	}

	/// <summary>
	/// Hands on a phase of the touch of a finger at a screen position in pixels.
	/// </summary>
	public void HandleTouch(int fingerId, Vector2 position, TouchPhase phase)
	{
		TouchEvent evt = new TouchEvent(fingerId, position);
		IEnumerable<TouchHandler> handlers = phase == TouchPhase.Began ? m_Handlers.OrderByDescending(handler => handler.priority).ToList() : m_Handlers.ToList();
		foreach (TouchHandler handler in handlers)
		{
			if (!m_Handlers.Contains(handler))
			{
				continue;
			}
			if (phase == TouchPhase.Began)
			{
				if (handler.Began(evt) && handler.m_swallowsTouches)
				{
					break;
				}
			}
			else if (phase == TouchPhase.Moved)
			{
				handler.Moved(evt);
			}
			else
			{
				handler.Ended(evt, phase == TouchPhase.Canceled);
			}
		}
	}

	/// <summary>
	/// Cancels every touch that a handler holds.
	/// </summary>
	public void CancelAllTouches()
	{
		foreach (TouchHandler handler in m_Handlers.ToList())
		{
			handler.CancelAllTouches();
		}
	}
	#endregion
}
