/*
 * Forwards a parameterless AnimationEventFired call to m_AnimationEventFired when a delegate is
 * assigned.
 */
using UnityEngine;

public class HKAnimatorAnimationEvents : MonoBehaviour 
{
    public HKAnimator.AnimationEventFired m_AnimationEventFired;

    private void AnimationEventFired()
    {
        if( null != m_AnimationEventFired )
            m_AnimationEventFired();
    }
}
