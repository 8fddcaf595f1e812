/*
 * A freezer whose parameter setup replaces the base completion steps with an increment of 0.6 and
 * a decrement of 0.2.
 */
using UnityEngine;

public class ImprovedFreezer : Freezer {
    protected const float IMPROVED_INCREMENT_PER_TAP = 0.6f;
    protected const float IMPROVED_DECREMENT_PER_TAP = 0.2f;

    protected override void InitializeApplianceParameters() {
		m_CompletionRatioDecrementStep 	= IMPROVED_DECREMENT_PER_TAP;
		m_CompletionRatioIncrementStep	= IMPROVED_INCREMENT_PER_TAP;
    }
}
