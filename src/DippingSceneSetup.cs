/*
 * Scene anchors for dessert, bowl and appliance, plus a bowl-entry flag.
 */
using UnityEngine;

public class DippingSceneSetup : SceneSetup
{
	public Transform m_DessertAnchor;
	public Transform m_BowlAnchor;
	public Transform m_ApplianceAnchor;
	public bool m_MoveBowlIntoScene = true;
}
