using UnityEngine;

/// <summary>
/// A countdown that its owner ticks from its Update: once started, each Update adds the frame's time, tells m_OnUpdate,
/// and when StartTime has gone by, stops and tells m_OnDone. A timer that handles the pause manager does not count
/// while the game is paused.
/// </summary>
public class Timer
{
	#region Delegates
	public delegate void OnDone();
	public delegate void OnUpdate();
	#endregion

	#region Fields
	public OnDone m_OnDone;
	public OnUpdate m_OnUpdate;

	private float m_ElapsedTime;
	#endregion

	#region Constructor
	public Timer(float startTime)
	{
		StartTime = startTime;
	}
	#endregion

	#region Properties
	/// <summary>
	/// The time, in seconds, from the start to the end.
	/// </summary>
	public float StartTime { get; set; }

	public bool IsStarted { get; private set; }

	public bool IsHandlingPauseManager { get; set; }

	/// <summary>
	/// The part of StartTime gone by, from 0 to 1.
	/// </summary>
	public float Ratio
	{
		get { return StartTime > 0f ? Mathf.Clamp01(m_ElapsedTime / StartTime) : 1f; }
	}
	#endregion

	#region Public Methods
	public void Start()
	{
		m_ElapsedTime = 0f;
		IsStarted = true;
	}

	public void Start(float startTime)
	{
		StartTime = startTime;
		Start();
	}

	public void Restart()
	{
		Start();
	}

	public void Stop()
	{
		IsStarted = false;
	}

	public void Update()
	{
		if (!IsStarted || (IsHandlingPauseManager && PauseManager.Instance.IsPaused))
		{
			return;
		}
		m_ElapsedTime += Time.deltaTime;
		if (m_OnUpdate != null)
		{
			m_OnUpdate();
		}
		if (m_ElapsedTime >= StartTime)
		{
			IsStarted = false;
			if (m_OnDone != null)
			{
				m_OnDone();
			}
		}
	}
	#endregion
}
