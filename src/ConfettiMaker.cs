using UnityEngine;

/// <summary>
/// Rains confetti over a step that the player has done well: Begin starts its particle system, End stops it.
/// </summary>
public class ConfettiMaker : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected ParticleSystem m_ParticleSystem;
	#endregion

	#region Public Methods
	public void Begin()
	{
		if (m_ParticleSystem != null)
		{
			m_ParticleSystem.Play();
		}
	}

	public void End()
	{
		if (m_ParticleSystem != null)
		{
			m_ParticleSystem.Stop();
		}
	}
	#endregion
}
