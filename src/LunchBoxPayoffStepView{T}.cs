/*
 * When the step view loads, it starts the confetti, the heart checkmark and a confetti sound with
 * music ducking. It then polls every frame until both effects report done and finishes the step.
 * Confetti counts as done only after the base timer ends, the maker is told to end, and a further
 * 0.2-second fall timer fires. A missing confetti maker or heart animation counts as already done.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class LunchBoxPayoffStepView<T> : PayoffStepView<T> where T : LunchBoxPayoffRecipeStep
{
	private const float CONTETTI_FALL_TIME = 0.2f;

	[SerializeField]
	private LunchboxCheckmark m_HKHeartAnimation;

	private StoppableCoroutine m_PayoffEndingCoroutine;

	[SerializeField]
	private AudioClip m_ConfettiSFX;

	private bool m_HeartAnimationCompleted;

	private bool m_ConfettiFallingCompleted;

	private Timer m_ConfettiFallTimer;

	protected override void Awake()
	{
		base.Awake();
		// Started only in OnTimerEnded. Its callback marks the confetti as fallen and stops the
		// confetti sound.
		m_ConfettiFallTimer = new Timer(0.2f);
		m_ConfettiFallTimer.m_OnDone += ConfettiCompleted;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_PayoffEndingCoroutine != null)
		{
			m_PayoffEndingCoroutine.Stop();
			m_PayoffEndingCoroutine = null;
		}
	}

	protected override void Update()
	{
		base.Update();
		if (m_ConfettiFallTimer != null)
		{
			// The fall timer advances only through this view's Update.
			m_ConfettiFallTimer.Update();
		}
	}

	protected override void OnStepViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnStepViewLoaded(parameters);
		StartConfetti();
		if (null != m_HKHeartAnimation)
		{
			m_HKHeartAnimation.Show(HeartAnimationCompleted);
		}
		AudioManager.Instance.PlaySFXWithMusicDucking(m_ConfettiSFX, 0.25f, 1.5f);
		// OnDestroy stops this polling coroutine, so OnStepFinish cannot run after the view is
		// gone.
		m_PayoffEndingCoroutine = this.StartStoppableCoroutine(WaitForPayoffEnd(), true);
	}

	protected override void OnTimerEnded()
	{
		base.OnTimerEnded();
		if (null != m_ConfettiMaker)
		{
			m_ConfettiMaker.End();
		}
		m_ConfettiFallTimer.Start();
	}

	private void ConfettiCompleted()
	{
		m_ConfettiFallingCompleted = true;
		AudioManager.Instance.StopSFX(m_ConfettiSFX);
	}

	private void HeartAnimationCompleted()
	{
		m_HeartAnimationCompleted = true;
	}

	private bool HasPayoffEnded()
	{
		if ((null != m_ConfettiMaker && !m_ConfettiFallingCompleted) || (null != m_HKHeartAnimation && !m_HeartAnimationCompleted))
		{
			return false;
		}
		return true;
	}

	private IEnumerator WaitForPayoffEnd()
	{
		while (!HasPayoffEnded())
		{
			yield return null;
		}
		OnStepFinish();
	}
}
