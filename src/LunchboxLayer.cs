using UnityEngine;

/// <summary>
/// A layer of the lunch box being made (its shape, background, drawing or stickers), which knows the lunch box it is
/// part of once the lunch box has initialised it.
/// </summary>
public class LunchboxLayer : MonoBehaviour
{
	#region Fields
	protected LunchboxManager m_LunchboxManager;
	#endregion

	#region Public Methods
	public virtual void InitializeLayer(LunchboxManager lunchboxManagerParent)
	{
		m_LunchboxManager = lunchboxManagerParent;
	}
	#endregion
}
