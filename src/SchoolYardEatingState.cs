using UnityEngine;
using System.Collections;

public class SchoolYardEatingState : SchoolYardState
{
	private const float ZOOM_OUT_FROM_LUNCH_BOX_DURATION = 0.5f;

	public override void OnBegin()
	{
		base.OnBegin();
	
		StartEatingMechanic();
	}
	
	public override void OnEnd()
	{
		base.OnEnd();
	}
		
	public override void UpdateState()
	{
		base.UpdateState();
	}
	
	public override string GetNextStateId()
	{
		return eSchoolYardStateId.DAYNIGHTCYCLE_STATE;
	}

	private void StartEatingMechanic()
	{
		m_SchoolYardContext.FoodConsumptionController.EnableConsumption(true, OnConsumptionComplete);
		m_SchoolYardContext.FoodConsumptionController.GenerateEatingCanvasCheckpoints();
		
		// Start the eating hints
		m_SchoolYardContext.FoodConsumptionController.ConsumptionHint.StartHint();
	}
	
	private void OnConsumptionComplete()
	{
		// Play the eating sfx
		AudioManager.Instance.PlaySFX("SchoolYard/HKLUNCHBOX_EATING_SFX_FoodEatenDrunk");
		
		// Stop the tutorial
		m_SchoolYardContext.FoodConsumptionController.ConsumptionHint.StopHint();
		
		// Close the lunch box and scale to bench size
		m_SchoolYardContext.m_LunchBoxShape.CloseLunchbox(ZoomOutOfLunchBox, m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.SetMaskSize);

		// If there was an actual customized recipe made "LastRecipeName" is populated accordingly for Telemetry, else it's unknown
		if (string.IsNullOrEmpty(RecipeManager.Instance.LastRecipeName)) {
			Telemetry.Lunchbox_Eat("UnknownRecipe");
		}
		else {
			Telemetry.Lunchbox_Eat(RecipeManager.Instance.LastRecipeName);
		}
	}

	private void ZoomOutOfLunchBox()
	{
		m_SchoolYardContext.FoodConsumptionController.DisplayConsumptionItem(false);

		// Turn on the small lunch-box's renderer
		TurnOnSmallLunchBox();

		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("alpha", 0);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION * 0.5f);
		iTween.FadeTo(m_SchoolYardContext.EatingBackgroundOverlay, tweenHash);

		tweenHash = new Hashtable();
		tweenHash.Add("alpha", 0);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION);
		iTween.FadeTo(m_SchoolYardContext.m_LunchBoxShape.gameObject, tweenHash);

		tweenHash = new Hashtable();
		tweenHash.Add("alpha", 1);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION * 0.5f);
		iTween.FadeTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenHash);

		// Move the small lunch-box up to where the larger one is standing
		tweenHash = new Hashtable();
		tweenHash.Add("position", m_SchoolYardContext.LunchBoxBenchAnchor.transform.position);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION);
		iTween.MoveTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenHash);

		// Scale the mask on the lunch box for proper crumb sticking
		m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.m_ScalingParent = m_SchoolYardContext.m_OldMaskScalingTransform;

		// Move down the big lunch-box towards the small one
		tweenHash = new Hashtable();
		tweenHash.Add("position", m_SchoolYardContext.LunchBoxBenchAnchor.transform.position);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION);
		iTween.MoveTo(m_SchoolYardContext.m_LunchBoxShape.gameObject, tweenHash);

		// Scale the small lunch-box up to fill half of the screen
		tweenHash = new Hashtable();
		tweenHash.Add("scale", Vector3.one);
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION);
		tweenHash.Add("onupdatetarget", m_SchoolYardContext.m_SmallHKLunchbox.gameObject);
		tweenHash.Add("onupdate", "SetMaskSize");
		iTween.ScaleTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenHash);

		// Scale the lunch box to an appropriate size
		tweenHash = new Hashtable();
		tweenHash.Add("scale", new Vector3(m_SchoolYardContext.LUNCH_BOX_SHAPE_BENCH_SCALE.x, m_SchoolYardContext.LUNCH_BOX_SHAPE_BENCH_SCALE.y, m_SchoolYardContext.LUNCH_BOX_SHAPE_BENCH_SCALE.z));
		tweenHash.Add("time", ZOOM_OUT_FROM_LUNCH_BOX_DURATION);
		tweenHash.Add("easetype", "easeOutQuad");
		tweenHash.Add("oncompletetarget", gameObject);
		tweenHash.Add("oncomplete", "ZoomOutComplete");
		tweenHash.Add("onupdatetarget", m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.gameObject);
		tweenHash.Add("onupdate", "SetMaskSize");
		iTween.ScaleTo(m_SchoolYardContext.m_LunchBoxShape.gameObject, tweenHash);
	}
	
	private void TurnOnSmallLunchBox()
	{
		m_SchoolYardContext.m_SmallHKLunchbox.gameObject.SetActive(true);
	}
	
	private void ZoomOutComplete()
	{
		StartEndPhase();
	}
}
