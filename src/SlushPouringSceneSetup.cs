/*
 * Slush-pouring scene settings: a glass anchor and a bowl slide-in/out flag that is on by default.
 */
using UnityEngine;

public class SlushPouringSceneSetup : SceneSetup {

	public Transform m_GlassAnchor;
	
	public bool m_SlideBowlInOut = true;
}
