/*
 * Loads a particle system asset by name when the object starts, parents it to this object with the
 * configured angle, size and colour, and emits a burst of m_NbParticles whenever Play is called.
 * On destroy it stops the system if one was loaded.
 */
using UnityEngine;

public class SparkleManager : MonoBehaviour {

	protected ParticleSystem	m_ParticleSystem;
	public string m_ParticleSystemAssetName = "GenericParticleSystem";
	public int m_NbParticles = 30;
	public Color m_ParticleColor = Color.white;
	public float m_ParticleSize = 9f;
	public Vector3 m_ParticleAngle = Vector3.zero;

	protected virtual void Start () {
		InitParticleSystem();
	}

	protected virtual void OnDestroy () {
		if (m_ParticleSystem != null)
		{
			m_ParticleSystem.Stop();
		}

		m_ParticleSystem = null;
	}

	public virtual void Play()
	{
		// Play needs Start to have loaded the system first. Emission is switched on before the
		// burst is emitted.
		m_ParticleSystem.enableEmission = true;
		m_ParticleSystem.Emit(m_NbParticles);
	}

	protected virtual void InitParticleSystem()
	{
		m_ParticleSystem = RecipeAssetsLoader.LoadAssetItem<ParticleSystem>(m_ParticleSystemAssetName, string.Empty);

		if (m_ParticleSystem != null) 
		{
			// Parenting the system and then zeroing its local position centres the particles on
			// this object.
			m_ParticleSystem.transform.parent = transform;
			m_ParticleSystem.transform.localPosition = Vector3.zero;
			m_ParticleSystem.transform.localEulerAngles = m_ParticleAngle;
			
			m_ParticleSystem.startSize = m_ParticleSize;
			m_ParticleSystem.startColor = m_ParticleColor;
		}
	}
}
