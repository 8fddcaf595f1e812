using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A shape of lunch box, as its prefab holds it: the animation of its lid ("Open" and "Close" clips, with its events),
/// the hint at its latch, the mask of the shape for the layers drawn on it, the lunch box textures that a lunch box of
/// the gallery shows, and the transform their masks follow while the lid moves. Opening or closing the lid calls back
/// on each frame of the clip and once it has played.
/// </summary>
public class LunchboxShape : MonoBehaviour
{
	#region Fields
	private const string OPEN_ANIMATION = "Open";
	private const string CLOSE_ANIMATION = "Close";

	[SerializeField]
	private Animation m_LunchboxAnimation;

	[SerializeField]
	private HintAnimation m_LatchHint;

	[SerializeField]
	private Texture2D m_ShapeMask;

	[SerializeField]
	private HKLunchbox m_HKLunchBoxTextures;

	[SerializeField]
	private Transform m_MaskScalingTransform;
	#endregion

	#region Properties
	public Animation LunchboxAnimation
	{
		get { return m_LunchboxAnimation; }
	}

	public HintAnimation LatchHint
	{
		get { return m_LatchHint; }
	}

	public Texture2D ShapeMask
	{
		get { return m_ShapeMask; }
	}

	public HKLunchbox HKLunchBoxTextures
	{
		get { return m_HKLunchBoxTextures; }
	}

	public Transform MaskScalingTransform
	{
		get { return m_MaskScalingTransform; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Stops the lid where it is, closed until it is opened.
	/// </summary>
	public void ResetAnimation()
	{
		m_LunchboxAnimation.Stop();
	}

	public void OpenLunchbox(Action onOpened, Action onUpdate)
	{
		StartCoroutine(PlayLid(OPEN_ANIMATION, onOpened, onUpdate));
	}

	public void CloseLunchbox(Action onClosed, Action onUpdate)
	{
		StartCoroutine(PlayLid(CLOSE_ANIMATION, onClosed, onUpdate));
	}
	#endregion

	#region Private Methods
	private IEnumerator PlayLid(string clipName, Action onPlayed, Action onUpdate)
	{
		m_LunchboxAnimation.Play(clipName);
		do
		{
			if (onUpdate != null)
			{
				onUpdate();
			}
			yield return null;
		}
		while (m_LunchboxAnimation.IsPlaying(clipName));

		if (onPlayed != null)
		{
			onPlayed();
		}
	}
	#endregion
}
