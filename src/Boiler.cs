/*
 * A press-and-hold boiling appliance. Completion increases scrub the frozen BoilingEvolution clip
 * forward and fade the soup layers in, completion decreases fade them out, and the decrement rate
 * is twice the increment. The appliance enters OK at a ratio of 0.6 and FAIL at 0.8; in FAIL,
 * End(false) is called on every frame. Bubble animations are staggered: while the button is held
 * in NORMAL state, each one gets a random delay in m_AnimationDelay, and the delays are cleared
 * otherwise. The hint plays whenever the button is not held, unless the state is SUCCESS.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// Boiler tool.
/// While the player holds the button, each boiling animation plays once after a
/// random delay and then starts again, instead of looping all of them at the same time.
/// </summary>
public class Boiler : PushButtonApplianceTool
{
    #region Constants

    /// <summary>
    /// Boiling animation fade time in seconds.
    /// </summary>
    private const float BOILING_ANIMATION_FADE_TIME = 0.5f;

    /// <summary>
    /// The maximum delay in seconds that the next animation will take before it starts playing.
    /// </summary>
    private const float MAXIMUM_ANIMATION_START_DELAY = 2.0f;

    /// <summary>
    /// The minimum delay in seconds that the next animation will take before it starts playing.
    /// </summary>
    private const float MINIMUM_ANIMATION_START_DELAY = 0.0f;

    /// <summary>
    /// The name of the boiling animation clip.
    /// </summary>
    private const string BOILING_ANIMATION_CLIP = "BoilingEvolution";

    /// <summary>
    /// The name the fail animation clip.
    /// </summary>
    private const string FAIL_ANIMATION_CLIP = "SoupFail";

    /// <summary>
    /// Used as the FAIL threshold in InitializeApplianceParameters.
    /// </summary>
    protected const float SUCCESS_METER_END = 0.8f;

    /// <summary>
    /// Used as the OK threshold in InitializeApplianceParameters.
    /// </summary>
    protected const float SUCCESS_METER_START = 0.6f;

    #endregion

    #region Serialized private data fields

    /// <summary>
    /// The animations containing the boiling animation from different views.
    /// </summary>
    [SerializeField]
    private Animation[] m_BoilingAnimation;

    /// <summary>
    /// The GameObjects to be faded based on the calculated step gauge.
    /// </summary>
    [SerializeField]
    private GameObject[] m_AnimationToFade;
    
    /// <summary>
    /// Started in Start, Reset and on release, and stopped when the button is pressed.
    /// </summary>
    [SerializeField]
    private HintAnimation m_Hint;

    #endregion

    #region Private serializable data fields

    /// <summary>
    /// The delay of every animation.
    /// </summary>
    private Dictionary<Animation, float> m_AnimationDelay = new Dictionary<Animation, float>();

    /// <summary>
    /// Indicates if the animation under  the soup is faded or not.
    /// </summary>
    private bool m_AnimationFaded = true;

    #endregion

    #region Unity methods

    /// <summary>
    /// Fades out the boiling animation and plays the hint.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // The soup layers start faded out and only fade in when completion first increases.
        if (m_FailAnimation != null)
        {
            FadeBoilingAnimation();
        }

        PlayHint();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Avoid updating when the game is paused.
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }
    
        // CompareTo returning 0 is the same as the state being NORMAL. Holding the button in that
        // state keeps queuing animations. Any other case sets them to play once and clears their
        // pending delays.
        if (m_CurrentState.CompareTo(eState.NORMAL) == 0 && m_IsButtonDown)
        {
            StartBoilingAnimation();
        }
        else
        {
            EndBoilingAnimation();
        }

        // Each queued animation counts down its own delay. When it reaches 0 the animation is
        // activated, played and removed from the dictionary, so StartBoilingAnimation queues it
        // again with a new delay. Example: with delays 0.4 and 1.7 and a 0.5-second frame, only
        // the first one starts.
        if (m_AnimationDelay.Count > 0)
        {
            // Method needed to change between animations randomly.
            // A workaround to the Unity animations bug associated to freezing while looping
            foreach (Animation boilingAnimation in m_BoilingAnimation)
            {
                if (m_AnimationDelay.ContainsKey(boilingAnimation))
                {
                    m_AnimationDelay[boilingAnimation] -= Time.deltaTime;

                    if (m_AnimationDelay[boilingAnimation] <= 0.0f)
                    {
                        boilingAnimation.gameObject.SetActive(true);
                        boilingAnimation.Play();
                        m_AnimationDelay.Remove(boilingAnimation);
                    }
                }
            }
        }

        switch (m_CurrentState)
        {
            case eState.FAIL:
                // End(false) is called on every frame while the state stays FAIL.
                End(false);
                break;
        }
    }

    #endregion

    #region PushButtonToolAppliance overriden methods

    /// <summary>
    /// Initializes the tool for the specified transferableItem.
    /// </summary>
    /// <param name="dessert">Dessert.</param>
    public override void Init(RecipeItem dessert)
    {
        base.Init(dessert);

        if (m_FailAnimation != null)
        {
            // Set the up position to the playback animation initially.
            m_FailAnimation.Play(BOILING_ANIMATION_CLIP);
            // Playing the clip at speed 0 freezes it, so IncreaseCompletion can set its
            // normalizedTime from the completion ratio.
            m_FailAnimation[BOILING_ANIMATION_CLIP].speed = 0f;
        }
    }

    /// <summary>
    /// Initializes the appliance parameters.
    /// </summary>
    protected override void InitializeApplianceParameters()
    {
        m_OkStateStartThreshold = SUCCESS_METER_START;
        m_FailStateStartThreshold = SUCCESS_METER_END;
        // The rate comes from the BoilerGaugeRatePerSecond configuration key, and the current
        // value is used when the key is absent. Example: an increment of 0.1 gives a decrement of
        // 0.2.
        m_CompletionRatioIncrementStep = ConfigurationManager.Instance.GetFloatValue("BoilerGaugeRatePerSecond", m_CompletionRatioIncrementStep);
        m_CompletionRatioDecrementStep = m_CompletionRatioIncrementStep * 2.0f;
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        if (m_FailAnimation != null)
        {
            m_FailAnimation.gameObject.SetActive(true);

            // The clip is stopped, then the hint is replayed and the meter is refreshed for the
            // new attempt.
            m_FailAnimation.Stop();
        }

        PlayHint();
        UpdateMeter();
    }

    /// <summary>
    /// Plays the fail animation.
    /// </summary>
    protected override void PlayFailAnimation()
    {
        if (m_FailAnimation != null)
        {
            m_FailAnimation.Play(FAIL_ANIMATION_CLIP);
        }
    }

    /// <summary>
    /// Called when the ratio is incremented.
    /// </summary>
    protected override void IncreaseCompletion()
    {
        base.IncreaseCompletion();

        // Upgrade the soup with the width depending on the ratio based on the elapsed time
        if (m_FailAnimation != null && m_FailAnimation[BOILING_ANIMATION_CLIP].normalizedTime <= m_CompletionRatio)
        {
            // The fade-in is requested only while the layers count as faded out. The flag changes
            // only when a fade finishes, in FadeComplete.
            if (m_AnimationFaded)
            {
                FadeBoilingAnimation(false);
            }

            // The clip only moves forward. Example: at time 0.5 with a ratio of 0.55 it jumps to
            // 0.55, but a ratio that later drops to 0.4 does not rewind it.
            m_FailAnimation[BOILING_ANIMATION_CLIP].normalizedTime = m_CompletionRatio;
        }
    }

    /// <summary>
    /// Called when the ratio is decremented.
    /// </summary>
    protected override void DecreaseCompletion()
    {
        base.DecreaseCompletion();

        if (m_FailAnimation != null)
        {
            // Fade out the boiling animation.
            if(!m_AnimationFaded)
            {
                FadeBoilingAnimation();
            }
        }
    }

    #endregion

    #region PushButtonApplianceTool overriden methods

    /// <summary>
    /// Called when the player starts pressing the Tool.
    /// </summary>
    protected override void OnButtonDown()
    {
        base.OnButtonDown();
        StopHint();
    }

    /// <summary>
    /// Called when the player releases the Tool
    /// </summary>
    protected override void OnButtonReleased()
    {
        base.OnButtonReleased();

        // After a success the hint stays off when the button is released.
        if(m_CurrentState!=eState.SUCCESS)
            PlayHint();
    }

    #endregion

    #region New methods

    /// <summary>
    /// Fade in/ out the boiling animation associated to the post-animation process.
    /// </summary>
    /// <param name="fadeOut">If set to <c>true</c> the animation fades out.</param>
    private void FadeBoilingAnimation(bool fadeOut = true)
    {
        // Fading out targets alpha 0 and fading in targets alpha 1.
        float newAlpha = 0.0f;

        if (!fadeOut)
        {
            newAlpha = 1.0f;
        }

        foreach (GameObject animation in this.m_AnimationToFade)
        {
            // Each layer fades over 0.5 seconds. When the fade ends, FadeComplete is called on
            // this object with the target alpha.
            iTween.FadeTo(animation, iTween.Hash("alpha", newAlpha, "time", BOILING_ANIMATION_FADE_TIME, "oncompletetarget", this.gameObject,
                "oncomplete", "FadeComplete", "oncompleteparams", newAlpha));
        }
    }

    /// <summary>
    /// Animations the fade complete.
    /// </summary>
    /// <param name="newAlpha">New alpha.</param>
    private void FadeComplete(object newAlpha)
    {
        // A target of 1 marks the layers as visible and anything else marks them as faded. The
        // flag is updated only after the tween has finished.
        float newAlphaValue = Convert.ToSingle(newAlpha);

        if (newAlphaValue == 1.0f)
        {
            m_AnimationFaded = false;
        }
        else
        {
            m_AnimationFaded = true;
        }
    }

    /// <summary>
    /// Starts the boiling animation.
    /// </summary>
    private void StartBoilingAnimation()
    {
        foreach (Animation boilingAnimation in m_BoilingAnimation)
        {
            // Only animations that are not already waiting are added, so a pending delay is not
            // restarted every frame. The delay is between 0 and 2 seconds.
            if (!m_AnimationDelay.ContainsKey(boilingAnimation))
            {
                boilingAnimation.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                m_AnimationDelay.Add(boilingAnimation, UnityEngine.Random.Range(MINIMUM_ANIMATION_START_DELAY, MAXIMUM_ANIMATION_START_DELAY));
            }
        }
    }

    /// <summary>
    /// Ends the boiling animation.
    /// </summary>
    private void EndBoilingAnimation()
    {
        foreach (Animation boilingAnimation in m_BoilingAnimation)
        {
            // Once lets looping animations stop at the end of their current cycle instead of being
            // cut off.
            boilingAnimation.GetComponent<Animation>().wrapMode = WrapMode.Once;
            m_AnimationDelay.Clear();
        }
    }

    /// <summary>
    /// Plays the hint animation.
    /// </summary>
    private void PlayHint()
    {
        m_Hint.StartAnimation();
    }

    /// <summary>
    /// Stops the hint animation.
    /// </summary>
    private void StopHint()
    {
        m_Hint.StopAnimation();
    }

    #endregion
}
