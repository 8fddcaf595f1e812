using UnityEngine;

/// <summary>
/// Lets the item containers of a scroll list be dragged out of it: Clone leaves a copy of the container in its place in
/// the list, and the container itself goes with the finger until it is dropped and destroyed.
/// </summary>
public class DraggableItemContainerManager : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected ScrollItemController m_ScrollItemController;

	private GameObject m_CurrentDraggableItemContainer;
	#endregion

	#region Properties
	/// <summary>
	/// The container being dragged out of the list.
	/// </summary>
	public GameObject CurrentDraggableItemContainer
	{
		get { return m_CurrentDraggableItemContainer; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Puts a copy of the container in its place in the list (dragged out by this manager in turn) and returns it; the
	/// container is now the one dragged.
	/// </summary>
	public virtual GameObject Clone(GameObject objToClone)
	{
		GameObject clone = (GameObject)Instantiate(objToClone);
		clone.transform.parent = objToClone.transform.parent;
		clone.transform.localPosition = objToClone.transform.localPosition;
		clone.transform.localRotation = objToClone.transform.localRotation;
		clone.transform.localScale = objToClone.transform.localScale;
		clone.name = objToClone.name;
		DraggableItemContainer draggableClone = clone.GetComponent<DraggableItemContainer>();
		if (draggableClone != null)
		{
			draggableClone.ItemContainersManager = this;
		}
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ReplaceItemContainer(objToClone, clone);
		}
		m_CurrentDraggableItemContainer = objToClone;
		return clone;
	}

	public void DestroyCurrentDraggableItemContainer()
	{
		if (m_CurrentDraggableItemContainer != null)
		{
			Destroy(m_CurrentDraggableItemContainer);
			m_CurrentDraggableItemContainer = null;
		}
	}
	#endregion
}
