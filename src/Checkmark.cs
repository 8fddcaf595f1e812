using UnityEngine;

/// <summary>
/// A check mark that tells the player a step is done: Show makes it appear at once with its sound, it stays for
/// m_ShowTime seconds, then fades out over FADE_TIME seconds and calls back that it has disappeared. It starts
/// invisible; the time stands still while the game is paused.
/// </summary>
public class Checkmark : MonoBehaviour
{
	#region Fields
	public const float FADE_TIME = 1.0f;

	public AudioClip m_CheckmarkSFX;

	[SerializeField]
	protected LandanoSprite m_Sprite;
	[SerializeField]
	protected float m_ShowTime = 1.0f;

	protected bool m_IsShowing;
	protected bool m_IsFading;
	protected float m_Timer;
	protected OnCheckMarkDisappeared m_OnCheckMarkDisappeared;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		if (!m_IsShowing)
		{
			SetAlpha(0f);
		}
	}

	protected virtual void Update()
	{
		if (!m_IsShowing || PauseManager.Instance.IsPaused)
		{
			return;
		}
		m_Timer -= Time.deltaTime;
		if (!m_IsFading)
		{
			if (m_Timer <= 0f)
			{
				m_IsFading = true;
				m_Timer = FADE_TIME;
			}
			return;
		}
		SetAlpha(Mathf.Clamp01(m_Timer / FADE_TIME));
		if (m_Timer <= 0f)
		{
			m_IsShowing = false;
			m_IsFading = false;
			OnCheckMarkDisappeared onDisappeared = m_OnCheckMarkDisappeared;
			m_OnCheckMarkDisappeared = null;
			if (onDisappeared != null)
			{
				onDisappeared();
			}
		}
	}
	#endregion

	#region Public Methods
	public virtual void Show(OnCheckMarkDisappeared onCheckMarkDisappeared = null)
	{
		m_OnCheckMarkDisappeared = onCheckMarkDisappeared;
		m_IsShowing = true;
		m_IsFading = false;
		m_Timer = m_ShowTime;
		SetAlpha(1f);
		if (m_CheckmarkSFX != null)
		{
			AudioManager.Instance.PlaySFX(m_CheckmarkSFX);
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Sets the alpha of the check mark's sprite, or of its renderers when it has no sprite.
	/// </summary>
	protected void SetAlpha(float alpha)
	{
		if (m_Sprite != null)
		{
			Color color = m_Sprite.color;
			color.a = alpha;
			m_Sprite.color = color;
			return;
		}
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}
	#endregion
}
