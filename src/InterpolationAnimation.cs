using UnityEngine;

/// <summary>
/// Moves, turns and scales an object to target values over a duration, eased, on an object of its own that it
/// destroys when done; then it calls its completion delegate with the animated object. An animation that can
/// pause holds while the game is paused.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
	#region Types
	public enum EaseInOutType
	{
		Linear,
		Quad
	}

	public delegate void InterpolationCompleteDelegate(GameObject animatedObject);
	#endregion

	#region Fields
	public InterpolationCompleteDelegate m_InterpolationCompleteDelegate;

	/// <summary>
	/// Whether the targets are local (position, euler angles) or world ones.
	/// </summary>
	public bool _IsLocal;

	private GameObject m_Target;
	private Vector3 m_StartPosition, m_EndPosition, m_StartAngles, m_EndAngles, m_StartScale, m_EndScale;
	private float m_Duration;
	private float m_Elapsed;
	private EaseInOutType m_EaseType;
	private bool m_CanPause;
	private bool m_IsRunning;
	#endregion

	#region Public Methods
	/// <summary>
	/// Makes an animation of the object to the given values; StartAnimation starts it.
	/// </summary>
	public static InterpolationAnimation InterpolateObject(GameObject target, Vector3 position, Vector3 eulerAngles, Vector3 scale, float duration, EaseInOutType easeType = EaseInOutType.Linear, InterpolationCompleteDelegate onComplete = null, bool canPause = true)
	{
		InterpolationAnimation animation = new GameObject("InterpolationAnimation").AddComponent<InterpolationAnimation>();
		animation.m_Target = target;
		animation.m_EndPosition = position;
		animation.m_EndAngles = eulerAngles;
		animation.m_EndScale = scale;
		animation.m_Duration = duration;
		animation.m_EaseType = easeType;
		animation.m_InterpolationCompleteDelegate = onComplete;
		animation.m_CanPause = canPause;
		return animation;
	}

	/// <summary>
	/// The eased ratio (0 to 1) of the current time between the start and the end times.
	/// </summary>
	public static float GetInterpolationRatio(float start, float end, float current, EaseInOutType easeType)
	{
		float t = end > start ? Mathf.Clamp01((current - start) / (end - start)) : 1f;
		if (easeType == EaseInOutType.Quad)
		{
			t = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		}
		return t;
	}

	public void StartAnimation()
	{
		Transform target = m_Target.transform;
		m_StartPosition = _IsLocal ? target.localPosition : target.position;
		m_StartAngles = _IsLocal ? target.localEulerAngles : target.eulerAngles;
		m_StartScale = target.localScale;
		m_Elapsed = 0f;
		m_IsRunning = true;
	}

	/// <summary>
	/// Stops the animation where it is, or, to complete it, puts the object at its targets and calls the delegate.
	/// </summary>
	public void StopAnimation(bool complete = false)
	{
		m_IsRunning = false;
		if (complete)
		{
			Finish();
		}
		Destroy(gameObject);
	}
	#endregion

	#region MonoBehaviour Messages
	private void Update()
	{
		if (!m_IsRunning || (m_CanPause && PauseManager.Instance.IsPaused))
		{
			return;
		}
		if (m_Target == null)
		{
			StopAnimation();
			return;
		}
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed >= m_Duration)
		{
			StopAnimation(true);
			return;
		}
		float ratio = GetInterpolationRatio(0f, 1f, m_Elapsed / m_Duration, m_EaseType);
		Apply(Vector3.Lerp(m_StartPosition, m_EndPosition, ratio), Vector3.Lerp(m_StartAngles, m_EndAngles, ratio), Vector3.Lerp(m_StartScale, m_EndScale, ratio));
	}
	#endregion

	#region Private Methods
	private void Finish()
	{
		if (m_Target == null)
		{
			return;
		}
		Apply(m_EndPosition, m_EndAngles, m_EndScale);
		if (m_InterpolationCompleteDelegate != null)
		{
			m_InterpolationCompleteDelegate(m_Target);
		}
	}

	private void Apply(Vector3 position, Vector3 angles, Vector3 scale)
	{
		Transform target = m_Target.transform;
		if (_IsLocal)
		{
			target.localPosition = position;
			target.localEulerAngles = angles;
		}
		else
		{
			target.position = position;
			target.eulerAngles = angles;
		}
		target.localScale = scale;
	}
	#endregion
}
