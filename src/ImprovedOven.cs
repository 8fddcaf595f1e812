/*
 * An oven variant whose per-tap steps are always fixed: completion rises by 0.6 per tap and falls
 * by 0.2, replacing any configured values.
 */
using UnityEngine;

public class ImprovedOven : Oven
{
	// Constants //
	protected const float IMPROVED_INCREMENT_PER_TAP = 0.6f;
	protected const float IMPROVED_DECREMENT_PER_TAP = 0.2f;
	
	protected override void InitializeApplianceParameters()
	{
		m_CompletionRatioDecrementStep = IMPROVED_DECREMENT_PER_TAP;
		m_CompletionRatioIncrementStep = IMPROVED_INCREMENT_PER_TAP;
	}
}
