/*
 * Sprinkles scene settings that give the dessert anchor's initial scale.
 */
using UnityEngine;

public class SprinklesSceneSetup : SceneSetup {

	public Transform m_DessertAnchor;
	public float m_OverrideAnchorScale = 1;

	public float InitScale () {	
		float scale = 1.0f;
		if (m_DessertAnchor != null) {
			// An override of 1 falls back to the anchor's x scale; an override of 0.8 returns 0.8.
			scale = (m_OverrideAnchorScale == 1 ? m_DessertAnchor.transform.localScale.x : m_OverrideAnchorScale);
		}
		return scale;
	}
}
