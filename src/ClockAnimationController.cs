/*
 * Animates a clock's hour and minute hands together, plays a looping ticking sound while they
 * move, and reports completion once both hands have finished. Play stores the caller's callback
 * and resets the counter. Each hand's completion increments the counter, and the second completion
 * fires the callback, clears it and stops the ticking.
 */
using UnityEngine;

public class ClockAnimationController : MonoBehaviour
{
	private const string TICKING_SFX_TAG = "TickingSFX";

	private const int NUMBER_OF_CLOCK_HANDS = 2;

    [SerializeField]
    private AnimateZAxisRotation m_HourHand;

    [SerializeField]
    private AnimateZAxisRotation m_MinuteHand;

	[SerializeField]
	private AudioClip m_TickingSFX;

    private AnimationCompleteDelegate m_AnimationCompleteDelegate;

    private int m_CompletedAnimations;

    public delegate void AnimationCompleteDelegate(GameObject animatedObject);

    public void Play(AnimationCompleteDelegate animationCompleteDelegate)
    {
		m_AnimationCompleteDelegate = animationCompleteDelegate;
		// Reset so that a replay counts from zero; otherwise a second Play would overshoot two and
		// never finish.
		m_CompletedAnimations = 0;

		// Checking the tag first keeps an already playing ticking loop from starting twice.
		if(m_TickingSFX != null && !AudioManager.Instance.IsLoopingSFXPlaying(TICKING_SFX_TAG))
		{
			AudioManager.Instance.PlayLoopingSFX(TICKING_SFX_TAG, m_TickingSFX, 1f, false);
		}

		m_HourHand.Animate(AnimationComplete);
        m_MinuteHand.Animate(AnimationComplete);
    }

    public void ShowAnimationEnd()
    {
        m_HourHand.ShowAnimationEnd();
        m_MinuteHand.ShowAnimationEnd();
    }

    public void ShowAnimationStart()
    {
        m_HourHand.ShowAnimationStart();
        m_MinuteHand.ShowAnimationStart();
    }

    public void SetMinuteHandRotationAngle(float newRotationAngle)
    {
        m_MinuteHand.RotationAngle = newRotationAngle;
    }

    private void AnimationComplete(GameObject animatedObject)
    {
        m_CompletedAnimations++;
        
        // Equality rather than greater-than means only the second completion ends the animation,
        // and later calls do nothing.
        if (m_CompletedAnimations == NUMBER_OF_CLOCK_HANDS)
        {
			if(m_AnimationCompleteDelegate != null)
			{
            	// Receives whichever hand finished last.
            	m_AnimationCompleteDelegate(animatedObject);
			}
            
			m_AnimationCompleteDelegate = null;

			if(m_TickingSFX != null && AudioManager.Instance.IsLoopingSFXPlaying(TICKING_SFX_TAG))
			{
				AudioManager.Instance.StopLoopingSFX(TICKING_SFX_TAG, false);
			}
        }
    }
}
