/*
 * Runs the night leg of the schoolyard loop. On begin it sends both sky layers and the main camera
 * up to sky positions and fades the sky renderer in over the same four seconds. When the camera
 * tween lands, it clears the lunch box objects, resets the scene below and waits in the sky. It
 * then tweens everything back to the positions saved before the climb, and the return tween ends
 * the phase. A Timer started with the climb and ticked in UpdateState swaps the day ambiance for
 * the night one. OnEnd flags the completed cycle in the view parameters for the next state.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class SchoolYardDayNightCycleState : SchoolYardState
{
	/// <summary>
	/// Handle to the WaitInSky coroutine, kept so OnDestroy can stop the sequence if the state is
	/// destroyed while it is waiting.
	/// </summary>
	private StoppableCoroutine m_WaitInSkyCoroutine;
	
	/// <summary>
	/// Shared by all four upward tweens so the layers, the camera and the sky fade finish together.
	/// </summary>
	private const float TWEEN_TO_SKY_DURATION = 4f;
	private const float TIME_TO_WAIT_IN_SKY = 1f;
	/// <summary>
	/// Despite the name, this is the duration of the downward return tweens; the sky fade-out uses
	/// 0.75 of it, 4 × 0.75 = 3 seconds.
	/// </summary>
	private const float NIGHT_SKY_ENTRY_DURATION = 4f;
	/// <summary>
	/// Counted from the start of the 4-second descent, so the bus starts 2.25 seconds into the
	/// camera's return.
	/// </summary>
	private const float START_MOVING_BUS_DELAY = 2.25f;
	/// <summary>
	/// Minute-hand angle handed to the clock while the camera is up in the sky, before its start
	/// animation is shown.
	/// </summary>
	private const float BEFORE_LUNCH_ROTATION = -181f;
	
	/// <summary>
	/// Only x and y are used as a tween target; z is always taken from the camera's current local
	/// position.
	/// </summary>
	private readonly Vector3 CAMERA_SKY_POSITION = new Vector3(0, 800, 0);

	/// <summary>
	/// These three are captured in MoveCameraToSky and read back by MoveCameraToSchool as return
	/// targets, so the climb must run before the descent.
	/// </summary>
	private Vector3 m_OriginalCameraPosition = Vector3.zero;
	private Vector3 m_OriginalFirstLevelPosition = Vector3.zero;
	private Vector3 m_OriginalSecondLevelPosition = Vector3.zero;
	/// <summary>
	/// Ticked only in UpdateState; its m_OnDone is wired to PlayAmbiance in OnBegin.
	/// </summary>
	private Timer m_AmbianceDelay = new Timer(2f);

	protected override void OnDestroy() {
		base.OnDestroy();
		// Removes the handler that OnBegin attached, so a destroyed state is not called back
		// through the timer.
		m_AmbianceDelay.m_OnDone -= PlayAmbiance;
		if (m_WaitInSkyCoroutine != null) {
			m_WaitInSkyCoroutine.Stop();
			m_WaitInSkyCoroutine = null;
		}
	}
	
	public override void OnBegin()
	{
		// Subscribed before MoveCameraToSky starts the timer, so the done event cannot fire
		// without a listener.
		m_AmbianceDelay.m_OnDone += PlayAmbiance;
		base.OnBegin();

		MoveCameraToSky();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		// Make sure to let the next state knwo the day/night cycle completed
		m_SchoolYardContext.ViewParameters.Add("FULL CYCLE", true);
	}

	public override void UpdateState()
	{
		base.UpdateState();

		// The ambiance switch depends entirely on this call; without it the timer never completes.
		m_AmbianceDelay.Update();
	}

	public override string GetNextStateId()
	{
		// Returning to the intro closes the loop; the intro checks its previous state id for the
		// day/night cycle to skip its own sky descent.
		return eSchoolYardStateId.INTRO_STATE;
	}

	private void PlayAmbiance() {
		// Stop the daytime ambiance
		AudioManager.Instance.StopLoopingSFX("AMBIANCE_LOOPING_SFX", true);
		
		// Play the nighttime looping ambiance sound
		AudioManager.Instance.PlayLoopingSFX("NIGHT_AMBIANCE_LOOPING_SFX",
		                                     "Ambiance/HKLUNCHBOX_SFX_NightAmbiance");
	}

	private void MoveCameraToSky()
	{
		m_AmbianceDelay.Start();

		// Scroll the background up
		m_OriginalFirstLevelPosition = m_SchoolYardContext.FirstSkyLevel.transform.localPosition;
		// Each tween gets a fresh Hashtable so keys such as oncomplete on the camera tween do not
		// carry over to the other tweens.
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_TO_SKY_DURATION);
		// Only x and y come from the context's sky position; the layer keeps its own z so its
		// depth order is unchanged.
		tweenHash.Add("position", new Vector3(m_SchoolYardContext.FIRST_LEVEL_SKY_POSITION.x, m_SchoolYardContext.FIRST_LEVEL_SKY_POSITION.y, m_OriginalFirstLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.FirstSkyLevel, tweenHash);
		
		m_OriginalSecondLevelPosition = m_SchoolYardContext.SecondSkyLevel.transform.localPosition;
		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_TO_SKY_DURATION);
		tweenHash.Add("position", new Vector3(m_SchoolYardContext.SECOND_LEVEL_SKY_POSITION.x, m_SchoolYardContext.SECOND_LEVEL_SKY_POSITION.y, m_OriginalSecondLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.SecondSkyLevel, tweenHash);
		
		m_OriginalCameraPosition = Camera.main.transform.localPosition;
		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_TO_SKY_DURATION);
		tweenHash.Add("position", new Vector3(CAMERA_SKY_POSITION.x, CAMERA_SKY_POSITION.y, m_OriginalCameraPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		// iTween calls MoveToSkyComplete by name on this gameObject, so renaming that method
		// silently breaks the chain.
		tweenHash.Add("oncompletetarget", gameObject);
		tweenHash.Add("oncomplete", "MoveToSkyComplete");
		iTween.MoveTo(Camera.main.gameObject, tweenHash);

		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_TO_SKY_DURATION);
		// Fades the sky in over the same 4 seconds, so it is fully opaque when the camera arrives.
		tweenHash.Add("alpha", 1);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.FadeTo(m_SchoolYardContext.SkyRenderer, tweenHash);
	}

	private void MoveToSkyComplete()
	{
		// The lunch box objects are destroyed while the camera looks at the sky; the null checks
		// let a repeat run skip objects already gone.
		if (m_SchoolYardContext.m_LunchBoxShape != null)

		{
			GameObject.Destroy(m_SchoolYardContext.m_LunchBoxShape.gameObject);
		}

		if (m_SchoolYardContext.m_SmallHKLunchbox != null)
		{
			GameObject.Destroy(m_SchoolYardContext.m_SmallHKLunchbox.gameObject);

		}

		m_SchoolYardContext.HelloKitty.Show("HKenterSchool");
		
		m_SchoolYardContext.Bus.gameObject.SetActive(true);
		m_SchoolYardContext.JoeyRatAnimation.gameObject.SetActive(false);

		m_SchoolYardContext.Clock.SetMinuteHandRotationAngle(BEFORE_LUNCH_ROTATION);
		m_SchoolYardContext.Clock.ShowAnimationStart();
		
		// The sequence continues in WaitInSky.
		m_WaitInSkyCoroutine = this.StartStoppableCoroutine(WaitInSky(), true);
	}

	private IEnumerator WaitInSky() {
		// Stop in the night sky for a little
		yield return new WaitForSeconds(TIME_TO_WAIT_IN_SKY);
		
		// Y-cord the camera into the schoolyard
		MoveCameraToSchool();
		
		// Stop in the night sky for a little
		yield return new WaitForSeconds(START_MOVING_BUS_DELAY);
		
		// Start the animation for the bus (if it already haven't been started)
		if (!m_SchoolYardContext.Bus.m_Animation.isPlaying)
		{
			// Activate the bus
			m_SchoolYardContext.Bus.Play("bus", null, null, null);
		}
	}

	/// <summary>
	/// Mirrors MoveCameraToSky: it switches the ambiance back to day and tweens each object to the
	/// position saved before the climb.
	/// </summary>
	private void MoveCameraToSchool()
	{
		// Play the daytime looping ambiance sound
		AudioManager.Instance.PlayLoopingSFX("AMBIANCE_LOOPING_SFX",
		                                     "Ambiance/HKLUNCHBOX_INTRO_SFX_OutsideAmbiance_LOOP");
		// Stop the nighttime ambiance
		AudioManager.Instance.StopLoopingSFX("NIGHT_AMBIANCE_LOOPING_SFX", true);
		
		// Scroll the background up
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time", NIGHT_SKY_ENTRY_DURATION);
		tweenHash.Add("position", new Vector3(m_OriginalFirstLevelPosition.x, m_OriginalFirstLevelPosition.y, m_OriginalFirstLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.FirstSkyLevel, tweenHash);
		
		tweenHash = new Hashtable();
		tweenHash.Add("time", NIGHT_SKY_ENTRY_DURATION);
		tweenHash.Add("position", new Vector3(m_OriginalSecondLevelPosition.x, m_OriginalSecondLevelPosition.y, m_OriginalSecondLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.SecondSkyLevel, tweenHash);
		
		tweenHash = new Hashtable();
		tweenHash.Add("time", NIGHT_SKY_ENTRY_DURATION);
		tweenHash.Add("position", new Vector3(m_OriginalCameraPosition.x, m_OriginalCameraPosition.y, m_OriginalCameraPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		tweenHash.Add("oncompletetarget", gameObject);
		// The camera tween is the only one with a completion callback, so the phase ends when the
		// camera lands.
		tweenHash.Add("oncomplete", "MoveCameraToSchoolComplete");
		iTween.MoveTo(Camera.main.gameObject, tweenHash);

		tweenHash = new Hashtable();
		// 4 × 0.75 = 3 seconds, so the sky is fully transparent one second before the camera
		// reaches the schoolyard.
		tweenHash.Add("time", NIGHT_SKY_ENTRY_DURATION * 0.75f);
		tweenHash.Add("alpha", 0);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.FadeTo(m_SchoolYardContext.SkyRenderer, tweenHash);
	}

	private void MoveCameraToSchoolComplete()
	{
		StartEndPhase();
	}
}
