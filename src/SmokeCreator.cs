/*
 * Play shows and starts every listed smoke sprite, and Stop hides and stops them all. A state flag
 * makes repeated Play calls do nothing until Stop runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmokeCreator : MonoBehaviour
{
	private enum ePlayingState
	{
		STARTED = 0,
		STOPPED = 1
	}

	[SerializeField]
	protected List<LandanoAnimatedSprite> m_Sprites = new List<LandanoAnimatedSprite>();

	private ePlayingState m_SmokeState = ePlayingState.STOPPED;

	public void Play()
	{
		if (m_SmokeState == ePlayingState.STOPPED)
		{
			foreach (LandanoAnimatedSprite sprite in m_Sprites)
			{
				sprite.gameObject.SetActive(true);
				sprite.Play(0, false);
			}
			m_SmokeState = ePlayingState.STARTED;
		}
	}

	public void Stop()
	{
		// Runs even when already stopped.
		foreach (LandanoAnimatedSprite sprite in m_Sprites)
		{
			sprite.gameObject.SetActive(false);
			sprite.Stop();
		}
		m_SmokeState = ePlayingState.STOPPED;
	}
}
