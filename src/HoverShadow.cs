/*
 * Draws a shadow that stays fixed in place while a tracked object moves, shrinking and growing
 * more opaque as the object gets closer. Awake records the starting distance, position, scale and
 * colour, then makes the shadow fully transparent. Setting Animate re-pins the position, and
 * Update then rescales and recolours the shadow every frame.
 */
using UnityEngine;

public class HoverShadow : MonoBehaviour
{
	protected const float DEFAULT_ALPHA = 0.1F;
	
	[SerializeField] protected float m_InitialAlpha = DEFAULT_ALPHA;
	[SerializeField] protected Transform m_MoveableObject;
	
	protected Vector3 m_InitialPosition;
	protected Vector3 m_InitialScale;
	protected float m_InitialPositionOffset;
	protected Color m_InitialColor;
	protected Renderer m_Renderer;
	protected bool m_Animate;
	
	public bool Animate {
		set {
			// reset, just in case, you're setting to animate
			m_InitialPosition = transform.position;
			
			// but if either of the following objects are null, there's no point in animation
			if (m_MoveableObject != null && m_Renderer != null) {
				m_Animate = value;
			}
			else {
				m_Animate = false;
			}
		}
	}

	protected void Awake()
	{
		if (m_MoveableObject != null) {
			m_InitialPositionOffset = Vector3.Distance(transform.position, m_MoveableObject.position);
		}
		
		m_InitialPosition = transform.position;
		m_InitialScale = transform.localScale;
		
		m_Renderer = gameObject.GetComponent<Renderer>();
		
		if (m_Renderer != null) {
			m_InitialColor = m_Renderer.material.color;
			m_Renderer.material.color = new Color(m_InitialColor.r, m_InitialColor.g, m_InitialColor.b, 0.00f);
		}
	}
	
	protected void Update()
	{
		if (m_Animate) {
			transform.position = m_InitialPosition;
			
			// This is the ratio of current to starting distance. With an initial alpha of 0.1, a
			// ratio of 0.5 gives half scale and alpha 0.1 + 0.5 × 0.9 = 0.55.
			float currentDistanceRatio = Vector3.Distance(transform.position, m_MoveableObject.position) / m_InitialPositionOffset;
			transform.localScale = m_InitialScale * currentDistanceRatio;
			
			float currentAlpha = 0.00f;
			
			// DEFAULT_ALPHA doubles as a size threshold, so below a tenth of the starting scale
			// the shadow is fully transparent.
			if (transform.localScale.magnitude > m_InitialScale.magnitude * DEFAULT_ALPHA) {
				currentAlpha = m_InitialAlpha + (1.00f - currentDistanceRatio) * (1.00f - m_InitialAlpha);
			}
			
			m_Renderer.material.color = new Color (m_InitialColor.r, m_InitialColor.g, m_InitialColor.b, currentAlpha);
		}
	}
	
	public void SetShadowAlpha(float alphaValue = DEFAULT_ALPHA)
	{
		m_Renderer.material.color = new Color(m_InitialColor.r, m_InitialColor.g, m_InitialColor.b, alphaValue);
	}
}
