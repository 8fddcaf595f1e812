/*
 * On Start, hides its own renderer by zeroing alpha, then loads a particle prefab from Resources,
 * parents it in front of itself, sizes it to the renderer bounds and leaves it stopped.
 * StartAnimation and StopAnimation then show and replay it or halt and hide it, so both need Start
 * to have run first.
 */
using UnityEngine;
using TelraTia.Extensions;

[RequireComponent(typeof(Renderer))]
public class SprinklesHint : MonoBehaviour {

	public const string PARTICLES_HINT_PREFAB = "Prefabs/GameScene/Sprinkles/SprinklesHint";
	public static readonly Vector3 LOCAL_POSITION = new Vector3(0.0f, 0.0f, -4.0f);

	// Particles
	public const float EMISSION_RATIO = 9.206068E-5f;
	public const float MIN_EMISSION = 3.0f;
	private ParticleSystem m_ParticleHint; 

	protected void Start() {
		SetAlpha(0);		
		Object obj = Instantiate(Resources.Load(PARTICLES_HINT_PREFAB));
		m_ParticleHint = (obj as GameObject).GetComponent<ParticleSystem>();
		m_ParticleHint.transform.parent = this.transform;
		m_ParticleHint.transform.localPosition = LOCAL_POSITION;
		m_ParticleHint.transform.SetLossyScale(this.GetComponent<Renderer>().bounds.size);
		float surface = this.GetComponent<Renderer>().bounds.size.x * this.GetComponent<Renderer>().bounds.size.y;
		// Emission grows with the bounds area but never drops below MIN_EMISSION, so even a tiny
		// renderer emits 3 per second.
		m_ParticleHint.emissionRate = Mathf.Max(MIN_EMISSION, surface * EMISSION_RATIO) ;
		m_ParticleHint.Stop();
	}

	public void StartAnimation () {
		m_ParticleHint.gameObject.SetActive(true);
		// Clears leftover particles so each start begins empty.
		m_ParticleHint.SetParticles(new ParticleSystem.Particle[0], 0);
		m_ParticleHint.Play();
	}

	public void StopAnimation() {
		m_ParticleHint.Stop();
		m_ParticleHint.gameObject.SetActive(false);
	}

	protected void SetAlpha(float alpha) {
		Color previousColor = this.GetComponent<Renderer>().material.color;
		previousColor.a = alpha;
		this.GetComponent<Renderer>().material.color = previousColor;
	}
}
