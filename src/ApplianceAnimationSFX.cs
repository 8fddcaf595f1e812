/*
 * Plays a sound cue, and can replay, a named clip on this object's Animation component. Awake adds
 * an event to the clip at the configured time that calls PlaySFX. When looping is on, it also adds
 * an event at the clip's end that calls LoopClip, which waits m_LoopDelay and plays the animation
 * again through a stoppable coroutine. OnDestroy stops any pending replay, the animation and the
 * sound.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class ApplianceAnimationSFX : MonoBehaviour 
{
	private const string ANIMATION_CLIP_NAME = "appliance_go";

	public string 			 m_ClipName 		= ANIMATION_CLIP_NAME;
	public bool 			 m_AddAnimationEvent;
	public float 			 m_EventTime;
	public AudioClip 		 m_AnimationSFX;
	public int 				 m_UniqueEventId;
	public float 			 m_LoopDelay 		= 1.00f;
	public bool				 m_LoopAnimation	= false;

	private Animation 		 m_Animation;
	private AnimationClip 	 m_AnimationClip;
	private AnimationEvent 	 m_EventSFX;
	private StoppableCoroutine m_AnimationReplay = null;
	
	protected void Awake()
	{
		m_Animation = GetComponent< Animation >();
		
		if( m_Animation != null && m_AddAnimationEvent )
		{
			m_AnimationClip = GetComponent< Animation >().GetClip( m_ClipName );
			if( m_AnimationClip != null )
			{
				m_EventSFX 				= new AnimationEvent();
				// An event time past the clip's end is clamped so it still fires; for example, 2.5
				// on a 1.8 s clip becomes 1.8.
				m_EventSFX.time  		= Mathf.Min( m_EventTime, m_AnimationClip.length );
				m_EventSFX.functionName = "PlaySFX";
				// Animation events reach every script on this object that has the named method, so
				// this id lets PlaySFX pick out its own event.
				m_EventSFX.intParameter = m_UniqueEventId;
				
				//add event
				m_AnimationClip.AddEvent( m_EventSFX );

				if( m_LoopAnimation )
				{
					AnimationEvent loopEvent 		= new AnimationEvent();
					// Placed at the clip's length so the replay is scheduled just as the clip
					// ends.
					loopEvent.time  				= m_AnimationClip.length;
					loopEvent.functionName 			= "LoopClip";
					loopEvent.stringParameter 		= m_ClipName;

					m_AnimationClip.AddEvent( loopEvent );
				}
			}
		}
	}

	protected void OnDestroy()
	{
		if( m_AnimationReplay != null )
		{
			m_AnimationReplay.Stop();
			m_AnimationReplay = null;
		}

		if( m_Animation != null && m_Animation.isPlaying )
		{
			m_Animation.Stop();
		}
		
		if( !AudioManager.IsInstanceNull && AudioManager.Instance.IsSFXPlaying ( m_AnimationSFX ) )
		{
			AudioManager.Instance.StopSFX ( m_AnimationSFX );
		}
	}
	
	public void PlaySFX( AnimationEvent animEvent )
	{
		if( m_AnimationSFX == null || m_EventSFX == null|| animEvent == null )
		{
			return;
		}
		
		// The id must match and the clip must not already be playing, so replays don't stack
		// copies of the sound.
		if( animEvent.intParameter == m_EventSFX.intParameter && !AudioManager.Instance.IsSFXPlaying ( m_AnimationSFX ) )
		{
			AudioManager.Instance.PlaySFX( m_AnimationSFX );
		}
	}

	public void LoopClip( AnimationEvent animEvent )
	{
		// Only events carrying this component's own clip name trigger a replay.
		if( animEvent != null && !string.IsNullOrEmpty(animEvent.stringParameter) && m_ClipName.CompareTo ( animEvent.stringParameter ) == 0  )
		{
			if( m_AnimationReplay != null )
			{
				m_AnimationReplay.Stop();
				m_AnimationReplay = null;
			}

			// Any replay still waiting is stopped first, so at most one is pending at a time.
			m_AnimationReplay = this.StartStoppableCoroutine( PlayAnimation(), true );
		}
	}

	private IEnumerator PlayAnimation()
	{
		if( m_Animation != null )
		{
			yield return new WaitForSeconds( m_LoopDelay );
			m_Animation.Play();
		}
	}
}
