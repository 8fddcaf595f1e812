using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the voice-overs of the recipe steps, one after the other, in the VO window: the character's window, which
/// the scene gives it or which it loads from Resources (VO/VOWindow). A VO is the sound of its name under
/// Resources/VO; the controller tells when the VOs it queued have all been played.
/// </summary>
public class BakingVOController : SingletonComponent<BakingVOController>
{
	#region Types
	/// <summary>
	/// A voice-over of a step: the name of its sound, and how many times it has played as a prompt.
	/// </summary>
	public struct sVOInfo
	{
		public string m_VOName;
		public int m_CurrentTimeIndex;

		public sVOInfo(string voName)
		{
			m_VOName = voName;
			m_CurrentTimeIndex = 0;
		}
	}
	#endregion

	#region Fields
	private const string VO_PATH = "VO/";
	private const string VO_WINDOW_PREFAB = "VOWindow";

	public GameObject m_VOWindow;

	/// <summary>
	/// Raised once the queued VOs have all been played.
	/// </summary>
	public event System.Action m_OnQueuedVOsEnded;

	private Queue<KeyValuePair<sVOInfo, System.Action>> m_Queue = new Queue<KeyValuePair<sVOInfo, System.Action>>();
	private System.Action m_OnPlayingVOEnded;
	private bool m_IsPlaying;
	#endregion

	#region Properties
	/// <summary>
	/// Whether no VO plays or waits to play.
	/// </summary>
	public bool CanPlayVO
	{
		get { return !m_IsPlaying && m_Queue.Count == 0; }
	}
	#endregion

	#region MonoBehaviour Messages
	private void Update()
	{
		if (m_IsPlaying && !AudioManager.Instance.IsVOPlaying)
		{
			m_IsPlaying = false;
			System.Action onEnded = m_OnPlayingVOEnded;
			m_OnPlayingVOEnded = null;
			if (onEnded != null)
			{
				onEnded();
			}
			if (m_Queue.Count == 0 && m_OnQueuedVOsEnded != null)
			{
				m_OnQueuedVOsEnded();
			}
		}
		if (!m_IsPlaying && m_Queue.Count > 0)
		{
			PlayNext();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Queues the VO; interrupt stops the VO that plays and empties the queue first, and playFirst puts the VO before
	/// those that wait. onEnded is called once it has played.
	/// </summary>
	public void PlayVO(sVOInfo voInfo, System.Action onEnded = null, bool interrupt = false, bool playFirst = false)
	{
		if (interrupt)
		{
			m_Queue.Clear();
			m_IsPlaying = false;
			m_OnPlayingVOEnded = null;
			AudioManager.Instance.StopVOSFX();
		}
		KeyValuePair<sVOInfo, System.Action> entry = new KeyValuePair<sVOInfo, System.Action>(voInfo, onEnded);
		if (playFirst)
		{
			List<KeyValuePair<sVOInfo, System.Action>> waiting = new List<KeyValuePair<sVOInfo, System.Action>>(m_Queue);
			waiting.Insert(0, entry);
			m_Queue = new Queue<KeyValuePair<sVOInfo, System.Action>>(waiting);
		}
		else
		{
			m_Queue.Enqueue(entry);
		}
	}

	/// <summary>
	/// Shows the VO window, loading it when the scene gave none.
	/// </summary>
	public void CreateWindow(bool show)
	{
		if (m_VOWindow == null)
		{
			GameObject prefab = Resources.Load(VO_PATH + VO_WINDOW_PREFAB) as GameObject;
			if (prefab != null)
			{
				m_VOWindow = (GameObject)Instantiate(prefab);
				m_VOWindow.transform.parent = transform;
			}
		}
		if (m_VOWindow != null)
		{
			m_VOWindow.SetActive(show);
		}
	}

	/// <summary>
	/// Hides the VO window, stopping the VOs when stopVOs is set.
	/// </summary>
	public void RemoveWindow(bool hide, bool stopVOs)
	{
		if (stopVOs)
		{
			m_Queue.Clear();
			m_IsPlaying = false;
			m_OnPlayingVOEnded = null;
			AudioManager.Instance.StopVOSFX();
		}
		if (hide && m_VOWindow != null)
		{
			m_VOWindow.SetActive(false);
		}
	}

	/// <summary>
	/// Stops the voice-over and drops the VO window.
	/// </summary>
	public void UnloadVOWindow()
	{
		m_Queue.Clear();
		m_IsPlaying = false;
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopVOSFX();
		}
		if (m_VOWindow != null)
		{
			Destroy(m_VOWindow);
			m_VOWindow = null;
		}
	}
	#endregion

	#region Private Methods
	private void PlayNext()
	{
		KeyValuePair<sVOInfo, System.Action> entry = m_Queue.Dequeue();
		m_IsPlaying = true;
		m_OnPlayingVOEnded = entry.Value;
		AudioManager.Instance.PlayVOSFX(Resources.Load<AudioClip>(VO_PATH + entry.Key.m_VOName));
	}
	#endregion
}
