using UnityEngine;

/// <summary>
/// The level of what a container holds: the volume object takes the scale and position between its empty and its
/// full shapes that the level gives (0 empty, 1 full), and the tint of its content. It starts empty.
/// </summary>
public class Volume : MonoBehaviour
{
	#region Fields
	public Transform m_Volume;
	public Transform m_Empty;
	public Transform m_Full;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		SetLevel(0f);
	}
	#endregion

	#region Public Methods
	public void SetLevel(float ratio)
	{
		if (m_Volume != null && m_Empty != null && m_Full != null)
		{
			m_Volume.localScale = Vector3.Lerp(m_Empty.localScale, m_Full.localScale, ratio);
			m_Volume.position = Vector3.Lerp(m_Empty.position, m_Full.position, ratio);
		}
	}

	public void SetTint(Color tint)
	{
		Renderer renderer = m_Volume != null ? m_Volume.GetComponent<Renderer>() : null;
		if (renderer != null)
		{
			renderer.material.color = new Color(tint.r, tint.g, tint.b, renderer.material.color.a);
		}
	}
	#endregion
}
