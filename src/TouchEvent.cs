using UnityEngine;

/// <summary>
/// A touch as the touch handlers see it: the finger that makes it and its screen position in pixels.
/// </summary>
public struct TouchEvent
{
	#region Fields
	public int fingerId;
	public Vector2 position;
	#endregion

	#region Constructor
	public TouchEvent(int fingerId, Vector2 position)
	{
		this.fingerId = fingerId;
		this.position = position;
	}
	#endregion
}
