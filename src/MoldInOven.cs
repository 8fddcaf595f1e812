using UnityEngine;

/// <summary>
/// The mixture in a mold that rises as it bakes: its height (y scale) goes from its starting height to m_RisenHeight.
/// </summary>
public class MoldInOven : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private Transform m_Mixture;
	[SerializeField]
	private float m_RisenHeight = 1.5f;

	private float m_StartHeight = -1.0f;
	#endregion

	#region Public Methods
	/// <summary>
	/// Raises the mixture to the part of its rise, from 0 (as it went in) to 1 (risen).
	/// </summary>
	public void UpdateRise(float rise)
	{
		if (m_StartHeight < 0.0f)
		{
			m_StartHeight = m_Mixture.localScale.y;
		}
		SetHeight(Mathf.Lerp(m_StartHeight, m_RisenHeight, rise));
	}

	/// <summary>
	/// Puts the mixture back as it went in.
	/// </summary>
	public void Reset()
	{
		if (m_StartHeight >= 0.0f)
		{
			SetHeight(m_StartHeight);
		}
	}
	#endregion

	#region Private Methods
	private void SetHeight(float height)
	{
		m_Mixture.localScale = new Vector3(m_Mixture.localScale.x, height, m_Mixture.localScale.z);
	}
	#endregion
}
