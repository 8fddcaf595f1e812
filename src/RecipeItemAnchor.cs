using UnityEngine;

/// <summary>
/// A point on a recipe item (a dessert) that takes one item dragged onto it: an item dropped within the bounds of its
/// collider moves onto it, and once there is placed among its children (PlaceItem), where it stays until the anchor is
/// freed. Its type tells
/// the steps that fill it (the anchorType of AddToAnchorsRecipeStep).
/// </summary>
public class RecipeItemAnchor : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected string m_AnchorType = string.Empty;

	/// <summary>
	/// How fast (units a second) an item moves onto the anchor.
	/// </summary>
	[SerializeField]
	protected float m_PlacingSpeed = 1000.0f;

	protected GameObject m_Item;
	#endregion

	#region Properties
	public string AnchorType
	{
		get { return m_AnchorType; }
	}

	/// <summary>
	/// Whether the anchor holds no item.
	/// </summary>
	public bool IsFree
	{
		get { return m_Item == null; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Whether the point (its x and y) lies within the anchor's collider.
	/// </summary>
	public bool Contains(Vector3 position)
	{
		Bounds bounds = GetComponent<Collider>().bounds;
		return bounds.Contains(new Vector3(position.x, position.y, bounds.center.z));
	}

	/// <summary>
	/// Takes the item: it moves onto the anchor and is placed there.
	/// </summary>
	public void SetItem(GameObject item)
	{
		m_Item = item;
		iTween.MoveTo(item, iTween.Hash("position", transform.position, "speed", m_PlacingSpeed, "easetype", iTween.EaseType.easeOutQuad,
			"oncomplete", "PlaceItem", "oncompletetarget", gameObject, "oncompleteparams", item));
	}

	/// <summary>
	/// Drops the item the anchor holds, which frees it.
	/// </summary>
	public void FreeItem()
	{
		if (m_Item != null)
		{
			Destroy(m_Item);
			m_Item = null;
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Puts the item (a GameObject) that has come onto the anchor among its children.
	/// </summary>
	protected virtual void PlaceItem(object item)
	{
		((GameObject)item).transform.parent = transform;
	}
	#endregion
}
