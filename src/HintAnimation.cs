using UnityEngine;

/// <summary>
/// A hint at what the player can do next. While it runs, its items show for m_AnimationDuration seconds, hide for
/// m_TimeBetweenHints seconds, and show again, until it is stopped; the time stands still while the game is paused.
/// The items start hidden. Subclasses show and hide their own items.
/// </summary>
public class HintAnimation : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected float m_AnimationDuration = 1.0f;
	[SerializeField]
	protected float m_TimeBetweenHints = 2.0f;

	protected bool m_IsPlaying;
	protected bool m_AreItemsShown;
	protected float m_Timer;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		HideItems();
	}

	protected virtual void Update()
	{
		if (!m_IsPlaying || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_AreItemsShown && m_Timer >= m_AnimationDuration)
		{
			m_Timer = 0f;
			HideItems();
		}
		else if (!m_AreItemsShown && m_Timer >= m_TimeBetweenHints)
		{
			m_Timer = 0f;
			ShowItems();
		}
	}

	protected virtual void OnDestroy()
	{
	}
	#endregion

	#region Public Methods
	public virtual void StartAnimation()
	{
		if (!m_IsPlaying)
		{
			m_IsPlaying = true;
			m_Timer = 0f;
			ShowItems();
		}
	}

	public virtual void StopAnimation()
	{
		if (m_IsPlaying)
		{
			m_IsPlaying = false;
			HideItems();
		}
	}

	/// <summary>
	/// Plays the hint over from its start.
	/// </summary>
	public virtual void Reset()
	{
		StopAnimation();
		StartAnimation();
	}
	#endregion

	#region Protected Methods
	protected virtual void ShowItems()
	{
		m_AreItemsShown = true;
	}

	protected virtual void HideItems()
	{
		m_AreItemsShown = false;
	}
	#endregion
}
