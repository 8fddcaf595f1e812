/*
 * On begin, plays the character's failed animation, the hide-bubble sound one second into it, and
 * a jingle with the music muted. When the animation ends, it waits one more second and starts the
 * end phase. The want-lunchbox state is named as next.
 */
using System.Collections;
using TelraTia.Extensions;
using UnityEngine;

public class PayoffRequirementsFailState : PayoffState
{
	private const float TIME_AFTER_ANIMATION_TO_END_PHASE = 1f;

	private StoppableCoroutine m_WaiterCoroutine;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_WaiterCoroutine != null)
		{
			m_WaiterCoroutine.Stop();
			m_WaiterCoroutine = null;
		}
	}

	public override void OnBegin()
	{
		base.OnBegin();
		m_PayoffContext.TimeHideBubbleSFX("failed", 1f);
		m_PayoffContext.NorleRiaAnimation.Play("failed", WaitUntilEndPhase);
		AudioManager.Instance.PlaySFXMuteMusic("HKLUNCHBOX_IG_JINGLE_ChallengeIncomplete");
	}

	public override string GetNextStateId()
	{
		return (string)ePayoffStateId.WANTLUNCHBOX_STATE;
	}

	private void WaitUntilEndPhase(object parameter)
	{
		// Runs as the failed animation's completion callback. OnDestroy stops the coroutine so the
		// end phase cannot start after the state is gone.
		m_WaiterCoroutine = this.StartStoppableCoroutine(EndPhaseWaiter(), true);
	}

	private IEnumerator EndPhaseWaiter()
	{
		yield return new WaitForSeconds(1f);
		StartEndPhase(null);
	}
}
