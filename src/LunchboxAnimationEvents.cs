using UnityEngine;

/// <summary>
/// Takes the events of the lunch box's lid animation: once the lid has shut, the item put in the lunch box (the food)
/// is hidden inside it.
/// </summary>
public class LunchboxAnimationEvents : MonoBehaviour
{
	#region Fields
	public GameObject m_ItemToDeactivateWhenClosed;
	#endregion

	#region Animation Events
	/// <summary>
	/// Called by the event of the close clip where the lid shuts.
	/// </summary>
	public void OnLunchboxClosed()
	{
		if (m_ItemToDeactivateWhenClosed != null)
		{
			m_ItemToDeactivateWhenClosed.SetActive(false);
			m_ItemToDeactivateWhenClosed = null;
		}
	}
	#endregion
}
