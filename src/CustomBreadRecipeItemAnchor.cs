/*
 * Reparents a placed item under this anchor, casting it to GameObject, then clears its local
 * rotation and sets its local scale to one.
 */
using UnityEngine;

public class CustomBreadRecipeItemAnchor : RecipeItemAnchor
{
	protected override void PlaceItem(object item)
	{
		((GameObject)item).transform.parent = transform;
		((GameObject)item).transform.localEulerAngles = Vector3.zero;
		((GameObject)item).transform.localScale = Vector3.one;
	}
}
