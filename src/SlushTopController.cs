/*
 * Base for slush-top visuals: subclasses react to liquid ratio updates and can tint every renderer
 * under a target.
 */
using UnityEngine;

public abstract class SlushTopController : MonoBehaviour {

	protected Color m_CurrentPourColor = Color.white;

	virtual public void UpdateLiquidRatio(float liquidRatio, Color currentColor) {

	}

	protected virtual void SetColorOnSlushTop (Transform target, Color color) {
		if (target != null) {
			// Inactive children are included, and renderers whose material lacks _BaseColor are
			// skipped; matching ones get a lighter highlight shade and a darker outline shade of
			// the color.
			foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>(true)) {
				if (renderer.material != null && renderer.material.HasProperty("_BaseColor")) {
					renderer.material.SetColor("_BaseColor", color);
					renderer.material.SetColor("_HighlightColor", color.Lighten(0.3f));
					renderer.material.SetColor("_OutlineColor", color.Darken(0.3f));

				}
			}
		}
	}
}
