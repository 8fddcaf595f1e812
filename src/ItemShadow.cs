using UnityEngine;

/// <summary>
/// The shadow of a recipe item on the table: while the item is dragged, the shadow follows it along the table (its x),
/// keeping its own height.
/// </summary>
public class ItemShadow : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected Transform m_Item;
	#endregion

	#region Properties
	public bool IsDragged { get; set; }
	#endregion

	#region MonoBehaviour Messages
	protected virtual void LateUpdate()
	{
		if (IsDragged && m_Item != null)
		{
			transform.position = new Vector3(m_Item.position.x, transform.position.y, transform.position.z);
		}
	}
	#endregion
}
