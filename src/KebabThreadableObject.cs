using UnityEngine;

/// <summary>
/// A piece of a kebab that is threaded on a skewer. In the tray its collider is large, to be easy to take; once it is
/// taken it switches to its small collider, the size of the piece, to be threaded.
/// </summary>
public class KebabThreadableObject : ThreadableObject
{
	#region Fields
	[SerializeField]
	protected Vector3 m_SmallColliderSize = Vector3.one;
	#endregion

	#region Public Methods
	public void SwitchToSmallCollider()
	{
		GetComponent<BoxCollider>().size = m_SmallColliderSize;
	}
	#endregion
}
