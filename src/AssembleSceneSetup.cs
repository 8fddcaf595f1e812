/*
 * Gives the assembling step the anchor where its dessert is placed.
 */
using UnityEngine;

public class AssembleSceneSetup : SceneSetup
{
	public Transform m_DessertAnchor;
}
