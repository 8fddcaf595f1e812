/*
 * Plays the schoolyard step where the lunchbox is carried to the bench, zoomed in on and opened.
 * OnBegin hides the bus when the last view was the main menu, sets the clock, creates the lunchbox
 * and starts Hello Kitty's "sit on bench" clip. An animation event fires mid-clip and runs
 * PlaceLunchBoxAtBench, which tweens the small lunchbox onto the bench anchor. The callback handed
 * to Play waits one second and then runs ZoomToLunchBox, which cross-fades to the large lunchbox
 * shape and the eating overlay. When the zoom's scale tween completes, OpenLunchBox runs the
 * opening animation, and its finish marks the state done so the machine moves on to the eating
 * state.
 */
using UnityEngine;
using System.Collections;

public class SchoolYardLunchboxOpeningState : SchoolYardState
{
	/// <summary>
	/// The value is compared with the last active view key in OnBegin, so it has to match the main
	/// menu's view key; go by the value, not the constant's name.
	/// </summary>
	private const string CAFETERIA = "MAIN_MENU";
	private const float TO_BENCH_TOP_TWEEN_DURATION = 0.2f;
	private const float DELAY_BEFORE_ZOOM_TO_LUNCH_BOX = 1.0f;
	private const float ZOOM_IN_ON_LUNCH_BOX_DURATION = 1f;
	/// <summary>
	/// Minute-hand angle applied in OnBegin, just before the clock is told to show the end of its
	/// animation.
	/// </summary>
	private const float AFTER_LUNCH_ROTATION = -233f;
	
	/// <summary>
	/// Used as the small lunchbox's local target position during the zoom, not as an offset added
	/// to anything.
	/// </summary>
	private readonly Vector3 LUNCH_BOX_SHAPE_CENTER_OFFSET = new Vector3(-34f, 489f, -2f);
	/// <summary>
	/// Scale the small lunchbox grows to while it fades out. It uses the same duration as the
	/// shape's zoom, so the two boxes scale together.
	/// </summary>
	private readonly Vector3 LUNCH_BOX_HELD_FINAL_SCALE = new Vector3(13f,13f,1f);
	private readonly Vector3 LUNCH_BOX_BENCH_TOP_SCALE = new Vector3(1F,1F,1F);
	/// <summary>
	/// Only x and y are added to the bench anchor position; the shape keeps its own z.
	/// </summary>
	private readonly Vector3 LUNCH_BOX_SHAPE_BENCH_OFFSET = new Vector3(0f, -57.9f, 0F);
	
	/// <summary>
	/// Together with m_AnimationEventName, this sets up the Hello Kitty clip event that triggers
	/// PlaceLunchBoxAtBench. Both are set in the inspector and must match the clip.
	/// </summary>
	[SerializeField]
	private float m_AnimationEventFireTime = 0;

	[SerializeField]
	private string m_AnimationEventName = string.Empty;

	public override void OnBegin()
	{
		if (FlowManager.Instance.LastActiveViewKey.Equals(CAFETERIA))
		{
			m_SchoolYardContext.Bus.gameObject.SetActive(false);
		}

		base.OnBegin();

		
		m_SchoolYardContext.JoeyRatAnimation.gameObject.SetActive(true);

		m_SchoolYardContext.Clock.SetMinuteHandRotationAngle(AFTER_LUNCH_ROTATION);
		m_SchoolYardContext.Clock.ShowAnimationEnd();

		m_SchoolYardContext.CreateLunchBox();

		// PlaceLunchBoxAtBench runs when the named event fires at the given time, while DelayZoom
		// is the callback handed to Play itself.
		m_SchoolYardContext.HelloKitty.CurrentAnimationEvent(m_AnimationEventName, m_AnimationEventFireTime, PlaceLunchBoxAtBench);
		m_SchoolYardContext.HelloKitty.Play("sit on bench with lunchbox", DelayZoom);

	}

	public override void OnEnd()
	{
		base.OnEnd();
	}

	public override void UpdateState()
	{
		base.UpdateState();
	}

	public override string GetNextStateId ()
	{
		// The next state is always the eating state, whatever happened during this one.
		return eSchoolYardStateId.EATING_STATE;
	}

	private void PlaceLunchBoxAtBench()
	{
		AudioManager.Instance.PlaySFX("SchoolYard/HKLUNCHBOX_SFX_SitOnBench");

		// Release lunch box from kitty claw and hold it in our hands at the bench
		AlignWithTarget align = m_SchoolYardContext.m_SmallHKLunchbox.GetComponent<AlignWithTarget>();
		// If the box has no AlignWithTarget, the tweens below still run.
		if (null != align)
		{
			align.m_ActiveAlign = false;
		}

		// Move, rotate and scale all use the same 0.2 s duration, so the box lands on the bench
		// upright and at bench scale at the same moment.
		Hashtable tweenValues = new Hashtable();
		tweenValues.Add("position", m_SchoolYardContext.LunchBoxBenchAnchor.transform.position);
		tweenValues.Add("time", TO_BENCH_TOP_TWEEN_DURATION);
		iTween.MoveTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);

		tweenValues = new Hashtable();
		// Identity's Euler angles are (0,0,0); with islocal this means no rotation relative to the
		// parent.
		tweenValues.Add("rotation", Quaternion.identity.eulerAngles);
		tweenValues.Add("islocal", true);
		tweenValues.Add("time", TO_BENCH_TOP_TWEEN_DURATION);
		iTween.RotateTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);

		tweenValues = new Hashtable();
		tweenValues.Add("scale", LUNCH_BOX_BENCH_TOP_SCALE);
		tweenValues.Add("islocal", true);
		tweenValues.Add("time", TO_BENCH_TOP_TWEEN_DURATION);
		// iTween calls SetMaskSize on the small lunchbox every frame of the scale, so its masks
		// track the changing size.
		tweenValues.Add("onupdatetarget", m_SchoolYardContext.m_SmallHKLunchbox.gameObject);
		tweenValues.Add("onupdate", "SetMaskSize");
		iTween.ScaleTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);

		// The shape is placed instantly, not tweened. For example, an anchor at (100, 200) puts
		// the shape at (100, 142.1) and leaves its z unchanged.
		m_SchoolYardContext.m_LunchBoxShape.transform.position = new Vector3(m_SchoolYardContext.LunchBoxBenchAnchor.transform.position.x + LUNCH_BOX_SHAPE_BENCH_OFFSET.x,																			 		        m_SchoolYardContext.LunchBoxBenchAnchor.transform.position.y + LUNCH_BOX_SHAPE_BENCH_OFFSET.y,													   m_SchoolYardContext.m_LunchBoxShape.transform.position.z);
	}

	private void DelayZoom(object parameter)
	{
		// The parameter is ignored; this only starts the one-second wait.
		StartCoroutine(DelayBeforeZoom());
	}

	private IEnumerator DelayBeforeZoom()
	{
		yield return new WaitForSeconds(DELAY_BEFORE_ZOOM_TO_LUNCH_BOX);
		ZoomToLunchBox();
	}

	private void ZoomToLunchBox()
	{
		// With no lunchbox shape nothing is tweened and OpenLunchBox is never reached, so IsDone
		// is not set from here.
		if (null != m_SchoolYardContext.m_LunchBoxShape)
		{
			// fade into lunch shape which contains animating lunchbox
			Hashtable tweenValues = new Hashtable();
			tweenValues.Add("alpha",0);
			tweenValues.Add("time",0.5f);
			// FadeFrom with alpha 0 fades the lunchbox animation in from transparent over 0.5 s.
			// The shape is activated on the next line.
			iTween.FadeFrom(m_SchoolYardContext.m_LunchBoxShape.LunchboxAnimation.gameObject, tweenValues);
			m_SchoolYardContext.m_LunchBoxShape.gameObject.SetActive(true);
			

			// fade out small lunch box
			tweenValues = new Hashtable();
			tweenValues.Add("alpha",0);
			// iTween finds the oncomplete method by its name on this object, so renaming
			// TurnOffSmallLunchBox breaks this link silently.
			tweenValues.Add("oncompletetarget", gameObject);
			tweenValues.Add("oncomplete","TurnOffSmallLunchBox");
			tweenValues.Add("time",1f);
			iTween.FadeTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);

			//fade scene to eating scene
			tweenValues = new Hashtable();
			tweenValues.Add("alpha",0);
			tweenValues.Add("time",1f);
			// The eating overlay fades in from transparent over 1 s, in step with the small box
			// fading out.
			iTween.FadeFrom(m_SchoolYardContext.EatingBackgroundOverlay, tweenValues);
			m_SchoolYardContext.EatingBackgroundOverlay.SetActive(true);

			// Bring lunch box shape toward center
			tweenValues = new Hashtable();
			// Moves the shape to its parent's local origin and keeps its current z.
			tweenValues.Add("position", new Vector3(0f, 0f, m_SchoolYardContext.m_LunchBoxShape.transform.localPosition.z));
			tweenValues.Add("islocal", true);
			tweenValues.Add("time", 1f);
			iTween.MoveTo(m_SchoolYardContext.m_LunchBoxShape.gameObject, tweenValues);
			
			// Bring small lunch box toward center
			tweenValues = new Hashtable();
			tweenValues.Add("position", LUNCH_BOX_SHAPE_CENTER_OFFSET);
			tweenValues.Add("islocal", true);
			tweenValues.Add("time", 1f);
			iTween.MoveTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);
			
			// scale lunch box shape and zoon on to it
			tweenValues = new Hashtable();
			// This tween gates the flow: when it completes, OpenLunchBox is called by its name
			// string, and every frame it resizes the texture masks.
			tweenValues.Add("scale", new Vector3(1f,1f,1f));
			tweenValues.Add("time", ZOOM_IN_ON_LUNCH_BOX_DURATION);
			tweenValues.Add("oncompletetarget", gameObject);
			tweenValues.Add("oncomplete", "OpenLunchBox");
			tweenValues.Add("onupdatetarget", m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.gameObject);
			tweenValues.Add("onupdate", "SetMaskSize");
			iTween.ScaleTo(m_SchoolYardContext.m_LunchBoxShape.gameObject, tweenValues);
			
			// scale small lunch box along with the zoom
			tweenValues = new Hashtable();
			// The small box grows toward 13× over the same second while it fades, and it is
			// deactivated when its fade ends.
			tweenValues.Add("scale", LUNCH_BOX_HELD_FINAL_SCALE);
			tweenValues.Add("time", ZOOM_IN_ON_LUNCH_BOX_DURATION);
			tweenValues.Add("onupdatetarget", m_SchoolYardContext.m_SmallHKLunchbox.gameObject);
			tweenValues.Add("onupdate", "SetMaskSize");
			iTween.ScaleTo(m_SchoolYardContext.m_SmallHKLunchbox.gameObject, tweenValues);

		}
	}

	private void TurnOffSmallLunchBox()
	{
		m_SchoolYardContext.m_SmallHKLunchbox.gameObject.SetActive(false);
	}

	/// <summary>
	/// Saves the current mask scaling parent on the context, then points the masks at the large
	/// shape's scaling transform. It then starts the opening animation with the no-argument
	/// StartEndPhase as its finish callback, which sets IsDone.
	/// </summary>
	private void OpenLunchBox()
	{
		// change mask scaling parent so masks fit bigger lunch box
		m_SchoolYardContext.m_OldMaskScalingTransform = m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.m_ScalingParent;
		m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.m_ScalingParent = m_SchoolYardContext.m_LunchBoxShape.MaskScalingTransform;
		m_SchoolYardContext.FoodConsumptionController.DisplayConsumptionItem(true);
		// proceed to OpenLunchBox Phase and when it's done go to cleanup phase
		m_SchoolYardContext.m_LunchBoxShape.OpenLunchbox(StartEndPhase, 
		                                                 m_SchoolYardContext.m_LunchBoxShape.HKLunchBoxTextures.SetMaskSize);
	}
}
