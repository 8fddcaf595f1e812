/// <summary>
/// Destroys the ItemSelectedHover script on Clone so it doesn't persist inside the Mix It Up.
/// </summary>
using UnityEngine;

public class CenteredTrayDraggableItemContainerManager : DraggableItemContainerManager 
{
	public override GameObject Clone(GameObject objToClone)
	{
		// Tweens are stopped before base.Clone copies the object. The hover component is then
		// removed from the source object passed in, after the clone has been made.
		iTween.Stop(objToClone);
		GameObject tempClone = base.Clone(objToClone);
		ItemSelectedHover hover = objToClone.GetComponent<ItemSelectedHover>();
		if( null != hover)
		{
			GameObject.Destroy(hover);
		}
		return tempClone;
	}
}
