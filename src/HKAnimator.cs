using UnityEngine;
/// <summary>
/// Hk animator.
/// HK animator is single animator (wrapper) that can also add callback into a animation event as well.
/// Defined in SingleAnimationWrapper.cs
/// </summary>
public class HKAnimator : SingleAnimationWrapper
{
    public delegate void AnimationEventFired();
    [SerializeField]
    private HKAnimatorAnimationEvents m_HKAnimatorEvents;

    protected override void Awake()
    {
    }

    /// <summary>
    /// Pain animation as first frame, but don't auto play the animation
    /// </summary>
    /// <param name="animationName">Animation name.</param>
    public void Show(string animationName)
    {
        m_Animation.Play(animationName);
        m_Animation[animationName].speed = 0.0f;
        m_Animation[animationName].time = 0.0f;
    }


    public void Play(string animationName,
                    AnimationEndCallback animationEndCallback = null,
                    AnimationEventCallback animationEventCallback = null,
                    object parameter = null,
                    float callbackDelay = 0.0f,
                    WrapMode wrapMode = WrapMode.Once)
    {
        if (!string.IsNullOrEmpty(animationName) && m_Animation[animationName] != null)
        {
            m_AnimationPlayCalled = true;
            m_AnimationEndCallback = animationEndCallback;
            m_AnimationEventCallback = animationEventCallback;

            m_Parameter = parameter;
            m_CallBackDelay = callbackDelay;
            m_Animation.wrapMode = wrapMode;
            m_Animation[animationName].speed = 1.0f;
            m_Animation.Play(animationName);

            if (!AudioManager.IsInstanceNull)
            {
                AudioManager.Instance.PlaySFX(m_SFX);
            }
        }
    }

    /// <summary>
    /// Currents the animation event.
    /// </summary>
    public void CurrentAnimationEvent(string animationName, float animationEventFireTime, AnimationEventFired AnimationEventFiredDelegate)
    {
        if (m_HKAnimatorEvents == null)
        {
            m_HKAnimatorEvents = m_Animation.gameObject.AddComponent<HKAnimatorAnimationEvents>();
        }

        AnimationClip clip = m_Animation.GetClip(animationName);
        clip.events = System.Array.FindAll(clip.events, e => e.functionName != "AnimationEventFired");

        AnimationEvent eventSkin = new AnimationEvent();
        eventSkin.functionName = "AnimationEventFired";
        eventSkin.time = (animationEventFireTime > clip.length) ? clip.length : animationEventFireTime;
        clip.AddEvent(eventSkin);
        m_HKAnimatorEvents.m_AnimationEventFired = AnimationEventFiredDelegate;
    }

    /// <summary>
    /// Get the animation length given the name. Returns 0 if no animation found.
    /// </summary>
    /// <returns>The animation length.</returns>
    /// <param name="animationName">Animation name.</param>
    public float GetAnimationLength(string animationName = "")
    {
        float time = 0.0f;
        if (!string.IsNullOrEmpty(animationName))
        {
            time = m_Animation[animationName].length;
        }
        else
        {
            Debug.Log("Animation " + animationName + "does not exist.");
        }
        return time;
    }

    /// <summary>
    /// Normally FSM (Use seconds), but for single animation, we want to use it after the animation.
    /// </summary>
    protected override void OnAnimationDone()
    {
        m_CallBackTimer = new Timer(m_CallBackDelay);
        m_CallBackTimer.IsHandlingPauseManager = true;
        m_CallBackTimer.m_OnDone = OnWaitDone;
        m_CallBackTimer.Start();
    }
}
