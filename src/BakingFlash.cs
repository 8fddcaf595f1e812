using System.Collections;
using UnityEngine;

/// <summary>
/// The white flash that ends a baking, freezing, boiling or blending sequence: it fades in over the scene, calls back
/// once the scene is hidden under it (where the step swaps what it shows), then fades out and calls back at its end.
/// </summary>
public class BakingFlash : MonoBehaviour
{
	#region Fields
	public delegate void OnStateCompleted();

	[SerializeField]
	private Renderer m_Renderer;

	[SerializeField]
	private float m_FadeInDuration = 0.2f;

	[SerializeField]
	private float m_FadeOutDuration = 0.4f;
	#endregion

	#region Public Methods
	/// <summary>
	/// Plays the flash: onFlashed when it is fully white, onCompleted once it has faded out.
	/// </summary>
	public void Play(OnStateCompleted onFlashed, OnStateCompleted onCompleted = null)
	{
		StopAllCoroutines();
		StartCoroutine(Flash(onFlashed, onCompleted));
	}
	#endregion

	#region Private Methods
	private IEnumerator Flash(OnStateCompleted onFlashed, OnStateCompleted onCompleted)
	{
		m_Renderer.enabled = true;
		yield return StartCoroutine(Fade(0f, 1f, m_FadeInDuration));
		if (onFlashed != null)
		{
			onFlashed();
		}
		yield return StartCoroutine(Fade(1f, 0f, m_FadeOutDuration));
		m_Renderer.enabled = false;
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	private IEnumerator Fade(float from, float to, float duration)
	{
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			SetAlpha(Mathf.Lerp(from, to, time / duration));
			yield return null;
		}
		SetAlpha(to);
	}

	private void SetAlpha(float alpha)
	{
		Color color = m_Renderer.material.color;
		color.a = alpha;
		m_Renderer.material.color = color;
	}
	#endregion
}
