/*
 * Plays the intro: it shows Hello Kitty, starts the intro music with a looping follow-up and hides
 * Joey-Rat. If the previous state was the day/night cycle, the camera is already down, so it goes
 * straight to the bus. Otherwise it snaps the sky layers and camera up, waits, tweens everything
 * down while fading the sky, then starts the bus. The first bus-passed call starts the clock and
 * fades the sky; the clock's callback ends the phase. UpdateState counts down the intro clip's
 * length and then switches to the looping clip.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class SchoolYardIntroState : SchoolYardState
{
	private const string DEFAULT_MUSIC_PATH = "Audio/Music/";
	
	private const float FROM_BUS_TO_CLOCK_ANIMATION_TIME = 1f;
	private const float TWEEN_FROM_SKY_DURATION = 2f;
	/// <summary>
	/// Used twice in MoveCamera: the descent starts at 1.5 seconds and the bus at 3 seconds, 0.5
	/// seconds before the 2-second descent ends.
	/// </summary>
	private const float WAIT_IN_SKY_DURATION = 1.5f;
	private const float BUS_ACTIVATION_DURATION_PERCENTAGE = 0.75f;
	private const float SKY_CHANGE_DURATION = 1.5f;
	
	private readonly Vector3 CAMERA_SKY_POSITION = new Vector3(0, 800, 0);
	
	/// <summary>
	/// Saved only in the branch that starts from the sky; MoveCamera tweens the layers back to
	/// these values.
	/// </summary>
	private Vector3 m_OriginalFirstLevelPosition = Vector3.zero;
	private Vector3 m_OriginalSecondLevelPosition = Vector3.zero;
	private StoppableCoroutine m_BusCoroutine;
	private StoppableCoroutine m_CameraCoroutine;

	AudioClip m_LoopAudio;
	/// <summary>
	/// Seconds left before the loop clip replaces the intro clip; only counted while
	/// m_IsPLayingPayoffMusic is true.
	/// </summary>
	float m_PayoffMusicTimer;
	bool m_IsPLayingPayoffMusic;
	bool m_HasBusPassed;

	protected override void OnDestroy() {
		base.OnDestroy();
		if (m_BusCoroutine != null) {
			m_BusCoroutine.Stop();
			m_BusCoroutine = null;
		}
		if (m_CameraCoroutine != null) {
			m_CameraCoroutine.Stop();
			m_CameraCoroutine = null;
		}
	}
	
	public override void OnBegin()
	{
		base.OnBegin();
		// Reset on each begin so OnBusPassed runs its body once per intro.
		m_HasBusPassed = false;
		
		if(m_SchoolYardContext != null)
		{
			// 1) HK has just entered
			m_SchoolYardContext.HelloKitty.Show("HKenterSchool");

			// A loop delay of 0 starts the loop as soon as the intro clip's length has elapsed.
			PlayMusicThenLoop("HKLUNCHBOX_Music_Intro", "Music_MM_Music",0f);

			// 2) Hide Joey-Rat
			m_SchoolYardContext.JoeyRatAnimation.gameObject.SetActive(false);
			
			// 3) Y-Cord the Background down (not the graph, the actual backgrounds)
			if (!string.IsNullOrEmpty(m_SchoolYardContext.PreviousStateId) && m_SchoolYardContext.PreviousStateId.Equals(eSchoolYardStateId.DAYNIGHTCYCLE_STATE.ToString()))
			{
				// The day/night cycle already returned the camera and sky layers, so only the bus
				// step runs.
				m_BusCoroutine = this.StartStoppableCoroutine(PlayBus(), true);
			}
			else
			{
				m_OriginalFirstLevelPosition = m_SchoolYardContext.FirstSkyLevel.transform.localPosition;
				m_OriginalSecondLevelPosition = m_SchoolYardContext.SecondSkyLevel.transform.localPosition;
				
				// Snaps both layers to their sky positions, keeping each layer's own z, before the
				// camera is raised.
				m_SchoolYardContext.FirstSkyLevel.transform.localPosition = new Vector3(m_SchoolYardContext.FIRST_LEVEL_SKY_POSITION.x, m_SchoolYardContext.FIRST_LEVEL_SKY_POSITION.y, m_OriginalFirstLevelPosition.z);
				m_SchoolYardContext.SecondSkyLevel.transform.localPosition = new Vector3(m_SchoolYardContext.SECOND_LEVEL_SKY_POSITION.x, m_SchoolYardContext.SECOND_LEVEL_SKY_POSITION.y, m_OriginalSecondLevelPosition.z);
				
				Camera.main.transform.position = new Vector3(CAMERA_SKY_POSITION.x, CAMERA_SKY_POSITION.y, Camera.main.transform.position.z);
				
				// 4) Move the camera into position, waiting for the bus
				m_CameraCoroutine = this.StartStoppableCoroutine(MoveCamera(), true);
			}
		}
	}

	public override string GetNextStateId()
	{
		return eSchoolYardStateId.ENTERSCHOOL_STATE.ToString();
	}
	
	public override void UpdateState()
	{
		base.UpdateState();

		// Pausing also freezes the music countdown, so the loop does not start early.
		if (PauseManager.Instance.IsPaused) {
			return;
		}

		if (m_IsPLayingPayoffMusic) {
			m_PayoffMusicTimer -= Time.deltaTime;
			if (m_PayoffMusicTimer <= 0f) {
				m_IsPLayingPayoffMusic = false;
				// Looping is switched on only when the intro clip is due to end; PlayMusicThenLoop
				// turned it off.
				AudioManager.Instance.SetMusicAsLooping(true);
				AudioManager.Instance.PlayMusic(m_LoopAudio, false);
			}
		}
	}

	private IEnumerator MoveCamera()
	{
		yield return new WaitForSeconds(WAIT_IN_SKY_DURATION);
		
		// Change the background
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_FROM_SKY_DURATION);
		tweenHash.Add("alpha", 0);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.FadeTo(m_SchoolYardContext.SkyRenderer, tweenHash);
		
		// Lower the camera
		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_FROM_SKY_DURATION);
		// The camera goes to x 0, y 0 and keeps its current z.
		tweenHash.Add("position", new Vector3(0, 0, Camera.main.transform.position.z));
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(Camera.main.gameObject, tweenHash);
		
		// Move the first level sky out of view
		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_FROM_SKY_DURATION);
		tweenHash.Add("position", new Vector3(m_OriginalFirstLevelPosition.x, m_OriginalFirstLevelPosition.y, m_OriginalFirstLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.FirstSkyLevel, tweenHash);
		
		// Move the second level sky out of view
		tweenHash = new Hashtable();
		tweenHash.Add("time", TWEEN_FROM_SKY_DURATION);
		tweenHash.Add("position", new Vector3(m_OriginalSecondLevelPosition.x, m_OriginalSecondLevelPosition.y, m_OriginalSecondLevelPosition.z));
		tweenHash.Add("islocal", true);
		tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_SchoolYardContext.SecondSkyLevel, tweenHash);
		
		yield return new WaitForSeconds(WAIT_IN_SKY_DURATION);
		
		// Start the animation for the bus (if it already haven't been started)
		m_BusCoroutine = this.StartStoppableCoroutine(PlayBus(), true);
	}
	
	private IEnumerator PlayBus()
	{
		yield return null;
		
		// Start the animation for the bus (if it already haven't been started)
		if (!m_SchoolYardContext.Bus.m_Animation.isPlaying)
		{
			// Activate the bus
			m_SchoolYardContext.Bus.CurrentAnimationEvent("bus",
														1f,
														OnBusPassed);

			// The animation event at one second and the completion callback both lead to
			// OnBusPassed; m_HasBusPassed makes the later call return at once.
			m_SchoolYardContext.Bus.Play("bus",
			                             OnBusPassed);
		}
		else
		{
			// A bus already playing, such as one started by the day/night cycle, counts as passed
			// right away.
			OnBusPassed();
		}
	}

	private void OnBusPassed(object param = null)
	{
		if (m_HasBusPassed)
		{
			return;
		}
		m_HasBusPassed = true;
		// Without a clock, the flag is set but neither the clock nor the sky fade starts, and this
		// path does not end the phase.
		if(m_SchoolYardContext.Clock != null)
		{
			// Start the clock at about 11am
			m_SchoolYardContext.Clock.Play(OnClockStruckNoon);
			
			Hashtable tweenHash = new Hashtable();
			tweenHash.Add("time", SKY_CHANGE_DURATION);
			tweenHash.Add("alpha", 0);
			tweenHash.Add("easetype", iTween.EaseType.easeInOutQuad);
			iTween.FadeTo(m_SchoolYardContext.SkyRenderer, tweenHash);
		}
	}

	private void OnBusPassed()
	{
		OnBusPassed(null);
	}
	
	private void OnClockStruckNoon(GameObject animatedObject)
	{
		StartEndPhase();
	}

	public void PlayMusicThenLoop(string audioClipPath, string loopAudioClipPath, float loopDelay )
	{
		// Get the audioclip
		AudioClip audioClip = (AudioClip)Resources.Load(DEFAULT_MUSIC_PATH + audioClipPath);
		// Each clip is first looked up under the Audio/Music/ prefix; on a miss, the given path is
		// tried as is.
		m_LoopAudio = (AudioClip)Resources.Load(DEFAULT_MUSIC_PATH + loopAudioClipPath);
		if (audioClip == null)
		{
			// Fall back to loading the clip from the given path
			audioClip = (AudioClip)Resources.Load( audioClipPath );
		}

		if (m_LoopAudio == null)
		{
			// Fall back to loading the loop clip from the given path
			m_LoopAudio = (AudioClip)Resources.Load(loopAudioClipPath);
		}

		PlayMusicThenLoop( audioClip, loopDelay );
	}

	public void PlayMusicThenLoop( AudioClip audioClip,  float delay )
	{
		m_IsPLayingPayoffMusic = true;
		// The countdown is the clip length plus the delay; a 20-second clip with delay 0 switches
		// to the loop after 20 unpaused seconds.
		m_PayoffMusicTimer = audioClip.length + delay;
		
		AudioManager.Instance.SetMusicAsLooping(false);
		AudioManager.Instance.PlayMusic(audioClip);
	}
}
