/*
 * Plays a hint animation, then waits m_HintInterval on a timer and plays it again; the timer only
 * advances in unpaused Update.
 */
using UnityEngine;

public class CyclingAnimationHint : HintAnimation
{
	[SerializeField]
	private Animation m_Hint;
	[SerializeField]
	private float m_HintInterval;
	[SerializeField]
	private bool m_PlayOnStart;
	[SerializeField]
	private int m_AnimationCycles = 1;

	private Timer m_HintTimer;

	private int m_CurrentAnimationCycles;

	#region Properties
	public bool PlayOnStart { get { return m_PlayOnStart; } }
	#endregion

	#region Unity Lifecycle
	protected override void Awake () 
	{
		if (m_Hint.transform.childCount > 0)
		{
			m_Hint.transform.GetChild(0).gameObject.SetActive(false);
		}

		// Created with zero time; StartHint sets the real interval.
		m_HintTimer = new Timer(0.0f);
		m_HintTimer.m_OnDone += HintTimedOut;


		if (!m_PlayOnStart)
		{
			m_Hint.transform.gameObject.SetActive(false);
		}

	}
	
	protected override void OnDestroy()
	{
		if (null != m_HintTimer)
		{
			m_HintTimer.m_OnDone -= HintTimedOut;
			m_HintTimer.Stop();
		}
		m_HintTimer = null;
	}

	private void OnDisable()
	{
		ResetAnimation();
	}
	
	protected override void Update () 
	{
		if( PauseManager.Instance.IsPaused)
			return;

		if (null != m_HintTimer)
		{
			m_HintTimer.Update();
		}
	}
	#endregion

	public void RestartHintTimer()
	{
		// Setting the count to the limit makes the next AnimationCycleComplete reset right away.
		m_CurrentAnimationCycles = m_AnimationCycles;
		m_HintTimer.Restart();
	}

	#region HintAnimation
	public override void StartAnimation()
	{
		StartHint();
	}
	
	public override void StopAnimation()
	{
		StopHint();
	}
	#endregion


	#region Public Methods
	public void StartHint() 
	{
		m_Hint.gameObject.SetActive(true);
		m_HintTimer.StartTime = m_HintInterval;
		PlayAnimation();
	}

	public void StopHint() 
	{
		m_HintTimer.Stop();
		m_Hint.Stop();
		if (m_Hint.transform.childCount > 0)
		{
			m_Hint.transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region Private Methods
	private void ResetAnimation() 
	{
		m_Hint.Stop();
		if (m_Hint.transform.childCount > 0)
		{
			m_Hint.transform.GetChild(0).gameObject.SetActive(false);
		}
		m_HintTimer.Restart();
		m_CurrentAnimationCycles = 0;
	}

	private void PlayAnimation()
	{
		if (m_Hint.transform.childCount > 0)
		{
			m_Hint.transform.GetChild(0).gameObject.SetActive(true);
		}
		m_Hint.Play();
		// The timer is held while the animation plays and is restarted by ResetAnimation after the
		// last cycle.
		m_HintTimer.Stop();
	}

	/// <summary>
	/// Counts finished cycles; after m_AnimationCycles of them it hides the hint and restarts the
	/// wait.
	/// </summary>
	private void AnimationCycleComplete()
	{
		m_CurrentAnimationCycles++;

		if( m_CurrentAnimationCycles >= m_AnimationCycles)
		{
			ResetAnimation();
		}
	}

	private void HintTimedOut()
	{
		PlayAnimation();
	}
	#endregion
}
