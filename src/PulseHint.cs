/*
 * Captures the current local scale as the pulse baseline before pulsing starts.
 */
using UnityEngine;

public class PulseHint : BakingPulseHint
{
    public override void StartPulsing(bool forcePulsing, bool withDelay)
    {
        m_InitialScale = this.transform.localScale;
        base.StartPulsing(forcePulsing, withDelay);
    }
}
