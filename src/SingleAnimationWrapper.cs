using UnityEngine;

/// <summary>
/// Plays the animations of one Animation, one at a time, and calls back once the animation played has ended (after
/// its clip's length), with the parameter given to Play. A sound may go with each animation.
/// </summary>
public class SingleAnimationWrapper : MonoBehaviour
{
	#region Delegates
	public delegate void AnimationEndCallback(object parameter);
	public delegate void AnimationEventCallback(object parameter);
	#endregion

	#region Fields
	/// <summary>
	/// The animation played.
	/// </summary>
	public Animation m_Animation;

	/// <summary>
	/// The sound played with each animation.
	/// </summary>
	[SerializeField]
	protected AudioClip m_SFX;

	protected bool m_AnimationPlayCalled;
	protected AnimationEndCallback m_AnimationEndCallback;
	protected AnimationEventCallback m_AnimationEventCallback;
	protected object m_Parameter;
	protected float m_CallBackDelay;
	protected Timer m_CallBackTimer;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_Animation = GetComponent<Animation>();
	}

	protected virtual void Update()
	{
		if (m_AnimationPlayCalled && !m_Animation.isPlaying)
		{
			m_AnimationPlayCalled = false;
			OnAnimationDone();
		}
		if (m_CallBackTimer != null)
		{
			m_CallBackTimer.Update();
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Called once the animation played has ended.
	/// </summary>
	protected virtual void OnAnimationDone()
	{
		OnWaitDone();
	}

	/// <summary>
	/// Calls back the end callback of the animation played, once; the callback may play the next animation.
	/// </summary>
	protected void OnWaitDone()
	{
		m_CallBackTimer = null;
		AnimationEndCallback callback = m_AnimationEndCallback;
		m_AnimationEndCallback = null;
		if (callback != null)
		{
			callback(m_Parameter);
		}
	}
	#endregion
}
