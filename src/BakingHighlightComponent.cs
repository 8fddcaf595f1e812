/*
 * Toggles a highlight object: Awake hides and deactivates it unless it is already highlighted, and
 * Highlight reactivates it and turns its renderer back on.
 */
using UnityEngine;

public class BakingHighlightComponent : MonoBehaviour {
	
	private bool m_IsHighlighted = false;
	
	protected virtual void Awake() {
		if ( !m_IsHighlighted ) {
			Unhighlight();
			if( gameObject.activeInHierarchy )
				gameObject.SetActive(false);
		}
	}
	
	public virtual void Highlight() {
		m_IsHighlighted = true;
		if( !gameObject.activeInHierarchy )
			gameObject.SetActive(true);
		if( GetComponent<Renderer>() != null ) {
			GetComponent<Renderer>().enabled = true;
		}
	}
	
	/// <summary>
	/// Leaves the object active; only the renderer is switched off.
	/// </summary>
	public virtual void Unhighlight() {
		m_IsHighlighted = false;
		if( GetComponent<Renderer>() != null ) {
			GetComponent<Renderer>().enabled = false;
		}
	}
}
