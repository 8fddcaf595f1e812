/*
 * Scene setup holding two anchor transforms set in the inspector.
 */
using UnityEngine;

public class AddOneToManyAnchorsSceneSetup : SceneSetup
{
	public Transform m_MuffinCupsStartLocation;

	public Transform m_MuffPlateLocation;
}
