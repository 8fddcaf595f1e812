/*
 * Adds the visuals of an oven on top of the tap-driven appliance. Every rise or fall in completion
 * updates the alpha of a filter and of the smoke, scaling from configured minimums up to 1. In the
 * OK state, a mold on the dessert rises with the share of time spent in that state. A burst
 * particle effect is switched off by Init and Reset and turned on by animation events unless the
 * oven has succeeded. Reset also resets the mold.
 */
using UnityEngine;

///<summary>
///Represents a tool usable to bake the deserts.
///The player can choose the tool and then assign it to a oven.
///The oven will then cook the dessert, depending on the oven, if the dessert is not well cooked, 
///the dessert will be burnt, if the dessert is cooking rightly, a success event will be sent.
///</summary>
public class Oven : PushButtonApplianceTool
{
	[SerializeField] private ParticleSystem m_BurstParticleSystem = null;
	[SerializeField] private LandanoSprite m_Filter = null;
	[SerializeField] private OvenSmoke m_OvenSmoke = null;
	/// <summary>
	/// These are the alphas shown at a completion ratio of 0; Range keeps them within 0–1 in the
	/// inspector.
	/// </summary>
	[SerializeField] [Range(0.0f, 1.0f)] private float m_MinFilterAlpha = 0.3f;
	[SerializeField] [Range(0.0f, 1.0f)] private float m_MinSmokeAlpha = 0.15f;
	
	//MonoBehaviour
	public override void Reset()
	{
		base.Reset();
		
		SetFilterAlpha();
		SetBurstParticleSystemActive(false);

		ResetMold();
	}
	
	//PushButtonApplianceTool
	public override void Init(RecipeItem dessert)
	{	
		base.Init(dessert);
		
		SetBurstParticleSystemActive(false);
		SetFilterAlpha();
	}
	
	//IPointerObserver
	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		//If the dessert succeed, we want to keep the
		//burst particle system inactive so it wont keep playing
		if(m_CurrentState != eState.SUCCESS && subject is AnimationEventListener)
		{
			//AnimationEventListener sends event only when burst animation has been played
			SetBurstParticleSystemActive(true);
		}
	}
	
	protected override void InitializeApplianceParameters()
	{
		// Non-positive configured steps fall back to defaults: a decrement of 0.5, and the base
		// default for the increment.
		if(m_CompletionRatioDecrementStep <= 0.0f)
		{			
			m_CompletionRatioDecrementStep = 0.5f;
		}
		
		if(m_CompletionRatioIncrementStep <= 0.0f)
		{			
			m_CompletionRatioIncrementStep = DEFAULT_COMPLETION_RATIO_INCREMENT_STEP;
		}
	}
	
	protected override void NormalStateBehaviour ()
	{
		base.NormalStateBehaviour ();
		UpdateMoldRising();
	}
	
	protected override void IncreaseCompletion ()
	{
		base.IncreaseCompletion ();
		SetFilterAlpha();
		SetSmokeAlpha();
	}
	
	protected override void DecreaseCompletion ()
	{
		base.DecreaseCompletion ();
		SetFilterAlpha();
		SetSmokeAlpha();
	}	
	
	///<summary>
	///used for mold which can rise in the oven if cake mixtures are inside.
	///</summary>	
	protected virtual void UpdateMoldRising()
	{
		if(m_Dessert != null)
		{
			MoldInOven mold = m_Dessert.GetComponent<MoldInOven>();
			if(mold != null  && m_CurrentState == eState.OK)
			{
				// For example, 1.5 s spent in OK out of a 3 s goal gives a rise of 0.5.
				mold.UpdateRise(m_TapMechanicTimeSpentInOKState / m_TapMechanicTimeToWinOrFail);
			}
		}
	}
	
	private void SetBurstParticleSystemActive(bool isActive)
	{
		if(m_BurstParticleSystem != null)
		{	
			// The system restarts from time 0 on every call, and only emission is switched, so the
			// system keeps running.
			m_BurstParticleSystem.Play();
			m_BurstParticleSystem.time = 0.0f;
			m_BurstParticleSystem.enableEmission = isActive;
		}
	}

	private void ResetMold()
	{
		if(m_Dessert == null)
		{
			return;
		}
		
		MoldInOven mold = m_Dessert.GetComponent<MoldInOven>();
		if(mold != null)
		{
			mold.Reset();
		}		
	}
	
	///<summary>
	///Sets the filter alpha according to the completion ratio.
	///</summary>		
	private void SetFilterAlpha()
	{
		if(m_Filter != null)
		{
			// For example, a minimum of 0.3 and a ratio of 0.5 give 0.3 + 0.7 × 0.5 = 0.65; a
			// ratio of 0 gives 0.3, and a ratio of 1 gives 1.
			float alpha = m_MinFilterAlpha + (1.0f - m_MinFilterAlpha) * m_CompletionRatio;
			// Renderer.material returns this renderer's own material instance, so other users of
			// the shared material are not affected.
			SetMaterialAlpha(m_Filter.GetComponent<Renderer>().material, alpha);
		}
	}
	
	///<summary>
	///Sets the material alpha.
	///</summary>		
	private void SetMaterialAlpha(Material targetMaterial, float alpha)
	{
		if(targetMaterial == null)
		{
			Debug.LogWarning("Material is null.", gameObject);
			return;
		}
		
		Color color = targetMaterial.color;
		color.a = alpha;
		targetMaterial.color = color;
	}
	
	///<summary>
	///Updates the OvenSmoke alpha according to the completion ratio.
	///</summary>	
	private void SetSmokeAlpha()
	{
		if(m_OvenSmoke != null)
		{
			// For example, a minimum of 0.15 and a ratio of 0.5 give 0.15 + 0.85 × 0.5 = 0.575.
			float alpha = m_MinSmokeAlpha + (1.0f - m_MinSmokeAlpha) * m_CompletionRatio;
			m_OvenSmoke.SetAlpha(alpha);
		}
	}
}
