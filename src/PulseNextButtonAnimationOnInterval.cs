/*
 * Pulses a next button after every m_TimeBetweenPulses seconds of idle time, playing an optional
 * sound, and lets each pulse last at least m_PulseLength seconds. Neither timer advances while the
 * game is paused.
 */
using UnityEngine;

public class PulseNextButtonAnimationOnInterval : BakingPulseNextButtonAnimation
{
    protected const float DEFAULT_INTERVAL = 10f;

    protected const float DEFAULT_PULSE_LENGTH = 2f;

    public float m_TimeBetweenPulses = 10f;

    public float m_PulseLength = 2f;

    public AudioClip m_PulsingSFX;

    protected float m_InactivityTimer;

    protected float m_PulseTimer;

    /// <summary>
    /// Left empty so the base Start does not run.
    /// </summary>
    protected override void Start()
    {
    }

    protected override void Update()
    {
        base.Update();
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (!gameObject.activeInHierarchy)
        {
            Reset();
        }
        else if (m_IsPulsing)
        {
            m_PulseTimer += Time.deltaTime;
            // Stopping also waits until the scale is within 0.01 of its initial value, so the
            // pulse ends at rest size.
            if (m_PulseTimer >= m_PulseLength && Vector3.Distance(transform.localScale, m_InitialScale) < 0.01f)
            {
                m_PulseTimer = 0f;
                StopPulsing();
            }
        }
        else
        {
            m_InactivityTimer += Time.deltaTime;
            if (m_InactivityTimer >= m_TimeBetweenPulses)
            {
                m_InactivityTimer = 0f;
                StartPulsing();
            }
        }
    }

    public override void StartPulsing()
    {
        base.StartPulsing();
        if (m_PulsingSFX != null)
        {
            AudioManager.Instance.PlaySFX(m_PulsingSFX);
        }
    }

    /// <summary>
    /// Stops pulsing and zeroes both timers, so the idle wait starts again from zero.
    /// </summary>
    protected virtual void Reset()
    {
        StopPulsing();
        m_InactivityTimer = 0f;
        m_PulseTimer = 0f;
    }
}
