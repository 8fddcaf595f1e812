using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layer of the blended content in the blender's jug: hidden at first, it is revealed once the blending starts:
/// after its start delay, its sprites fade in together over m_TimeBetweenReveal seconds (subclasses reveal them
/// otherwise). The time stands still while the game is paused.
/// </summary>
public class BlenderLayer : MonoBehaviour
{
	#region Fields
	public List<LandanoSprite> m_LayerSprites = new List<LandanoSprite>();
	[SerializeField]
	protected float m_RevealStartDelay = 0.0f;
	[SerializeField]
	protected float m_TimeBetweenReveal = 0.5f;

	protected bool m_IsRevealing;
	protected bool m_DelayComplete;
	protected float m_Timer;
	protected int m_LayerIndex;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		Hide();
	}

	protected virtual void Update()
	{
		if (PauseManager.Instance.IsPaused || !m_IsRevealing)
		{
			return;
		}

		m_Timer += Time.deltaTime;
		m_DelayComplete = m_Timer >= m_RevealStartDelay;
		if (m_DelayComplete)
		{
			float alpha = m_TimeBetweenReveal > 0.0f ? Mathf.Clamp01((m_Timer - m_RevealStartDelay) / m_TimeBetweenReveal) : 1.0f;
			RevealAll(alpha);
			if (alpha >= 1.0f)
			{
				m_LayerIndex = m_LayerSprites.Count;
				m_IsRevealing = false;
			}
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts revealing the layer, unless it is revealed or being revealed.
	/// </summary>
	public void StartReveal()
	{
		if (!m_IsRevealing && m_LayerIndex < m_LayerSprites.Count)
		{
			m_IsRevealing = true;
			m_DelayComplete = false;
			m_Timer = 0.0f;
		}
	}

	/// <summary>
	/// Shows the layer at once.
	/// </summary>
	public virtual void Show()
	{
		RevealAll(1.0f);
	}

	/// <summary>
	/// Hides the layer, to be revealed again.
	/// </summary>
	public void Hide()
	{
		m_IsRevealing = false;
		m_DelayComplete = false;
		m_Timer = 0.0f;
		m_LayerIndex = 0;
		foreach (LandanoSprite sprite in m_LayerSprites)
		{
			sprite.GetComponent<Renderer>().enabled = false;
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void RevealLayer(int index)
	{
		if (index < m_LayerSprites.Count && index >= 0)
		{
			m_LayerSprites[index].GetComponent<Renderer>().enabled = true;
		}
	}
	#endregion

	#region Private Methods
	private void RevealAll(float alpha)
	{
		for (int i = 0; i < m_LayerSprites.Count; ++i)
		{
			RevealLayer(i);
			m_LayerSprites[i].color = new Color(m_LayerSprites[i].color.r, m_LayerSprites[i].color.g, m_LayerSprites[i].color.b, alpha);
		}
	}
	#endregion
}
