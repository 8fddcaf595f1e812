/*
 * Rings the bell, zooms the camera toward a fixed point and lets Hello Kitty enter before handing
 * control to the flow manager. OnBegin hooks EnterSchool to the bell's ring event at one second
 * and to the ring's completion. The m_IsEntering flag makes only the first of those calls play the
 * entry animation, whose end ends the phase. The zoom coroutine waits, tweens the camera position
 * and sets m_IsZooming, so Update eases the orthographic size. OnDestroy restores the camera size
 * and position last captured, at zoom start if the zoom began.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class SchoolYardEnterSchoolState : SchoolYardState
{
    private const string GO_TO_CAFETERIA = "GO_TO_MAIN_MENU";
    private const string ADVERTISEMENT_WARNING = "ADVERTISEMENT_WARNING";

    private const float BELL_ANIMATION_EVENT_FIRE_TIME = 1f;
    
	// Zoom
	[SerializeField]
	private HKAnimator m_Bell;
	private float m_StartingCameraSize;
    private Vector3 m_StartingCameraPosition;
	private StoppableCoroutine m_ZoomCoroutine;
	private readonly Vector3 CAMERA_ZOOM_POSITION = new Vector3(0, -112, -500);
	private const float CAMERA_ZOOM_SIZE = 270f;
	private const float CAMERA_ZOOM_DURATION = 1f;
	private const float CAMERA_ZOOM_BELL_DELAY = 1f;
	/// <summary>
	/// Set on the first EnterSchool call, so the bell event and the bell completion play the entry
	/// only once.
	/// </summary>
	private bool m_IsEntering = false;
	private bool m_IsZooming = false;
	private float m_ZoomT = 0f;

	protected override void Awake()
	{
		base.Awake();
		m_StartingCameraSize = Camera.main.orthographicSize;
		m_StartingCameraPosition = Camera.main.transform.position;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_ZoomCoroutine != null) {
			m_ZoomCoroutine.Stop();
			m_ZoomCoroutine = null;
		}
		if (null != Camera.main) {
			Camera.main.orthographicSize = m_StartingCameraSize;
			Camera.main.transform.position = m_StartingCameraPosition;
		}
	}
	
	private void Update() {
		if (PauseManager.Instance.IsPaused) {
			return;
		}

		if (m_IsZooming) {
			m_ZoomT += Time.deltaTime;
			// m_ZoomT / 1f is progress over a one-second zoom, matching CAMERA_ZOOM_DURATION;
			// paused frames return early and advance neither time nor size.
			Camera.main.orthographicSize = Mathf.Lerp(m_StartingCameraSize, CAMERA_ZOOM_SIZE, InterpolationAnimation.GetInterpolationRatio(0f, 1f, m_ZoomT / 1f, InterpolationAnimation.EaseInOutType.Quad));
			if (m_ZoomT >= 1f) {
				m_IsZooming = false;
			}
		}
	}
	
	public override void OnBegin()
	{
		base.OnBegin();
	
		m_Bell.CurrentAnimationEvent("ring",
		                             BELL_ANIMATION_EVENT_FIRE_TIME,
		                             EnterSchool);

		// Start zooming into HK
		m_ZoomCoroutine = this.StartStoppableCoroutine(ZoomToHelloKitty(), true);

		// The same handler is passed as the completion callback, in case the event at one second
		// does not fire; the guard absorbs the duplicate.
		m_Bell.Play("ring",
		            EnterSchool);
	}
	
	public override void OnEnd()
	{
		base.OnEnd();
		// When the previous view was the advertisement warning, LAUNCH_ACTIVATED is added to the
		// parameters before they are passed on.
		if(FlowManager.Instance.LastActiveViewKey.Equals(ADVERTISEMENT_WARNING)) {
			m_SchoolYardContext.ViewParameters.Add("LAUNCH_ACTIVATED", true);
		}
		FlowManager.Instance.TriggerAction(GO_TO_CAFETERIA, m_SchoolYardContext.ViewParameters);
	}
	
	public override void UpdateState()
	{
		base.UpdateState();
	}

	private IEnumerator ZoomToHelloKitty()
	{
		// Wait for a little
		yield return new WaitForSeconds(CAMERA_ZOOM_BELL_DELAY);

        // These recapture the camera size and position just before zooming, overwriting the Awake
        // values that OnDestroy restores.
        m_StartingCameraPosition = Camera.main.transform.position;
		// Zoom to the center of the screen / HelloKitty
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time", CAMERA_ZOOM_DURATION);
		tweenHash.Add("position", CAMERA_ZOOM_POSITION);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(Camera.main.gameObject, tweenHash);

		m_StartingCameraSize = Camera.main.orthographicSize;
		m_IsZooming = true;
	}
	
	private void EnterSchool(object param = null)
	{
		if(m_SchoolYardContext != null && !m_IsEntering) {
			m_IsEntering = true;
			m_SchoolYardContext.HelloKitty.Play("HKenterSchool", StartEndPhase);
		}
	}

	/// <summary>
	/// Parameterless overload for callers that need a callback with no argument.
	/// </summary>
	private void EnterSchool() {
		EnterSchool(null);
	}
}
