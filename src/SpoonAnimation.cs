using UnityEngine;

/// <summary>
/// An ingredient poured with a spoon: in its add phase the spoon (m_Asset) drops from where it is towards the bottom
/// of the bowl's content, raised by m_DropOffset, over m_DropTime seconds eased by m_FadeType, its sprites fading
/// past m_FadeDropPourcentage of the drop; the pouring starts once it has gone m_PreStartTime of the drop.
/// </summary>
public class SpoonAnimation : IngredientAnimation
{
	#region Fields
	[SerializeField]
	protected Transform m_Asset;
	[SerializeField]
	protected float m_DropTime = 0.5f;
	[SerializeField]
	protected float m_DropOffset = 50.0f;
	[Range(0f, 1f)] [SerializeField]
	protected float m_FadeDropPourcentage = 0.7f;
	[Range(0f, 1f)] [SerializeField]
	protected float m_PreStartTime = 0.8f;
	[SerializeField]
	protected InterpolationAnimation.EaseInOutType m_FadeType = InterpolationAnimation.EaseInOutType.Quad;
	[SerializeField]
	protected LandanoSprite[] m_Sprites;

	protected float m_CurrentTime;
	protected Vector3 m_StartDropPosition;
	protected Vector3 m_TargetPosition;

	private bool m_IsDropping;
	#endregion

	#region MonoBehaviour Messages
	protected override void Update()
	{
		if (m_IsDropping && !PauseManager.Instance.IsPaused)
		{
			UpdateDrop();
		}
		base.Update();
	}
	#endregion

	#region Public Methods
	public override void StopAnimation()
	{
		m_IsDropping = false;
		base.StopAnimation();
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// The spoon starts to drop; the pouring starts when it reaches its target.
	/// </summary>
	protected override void StartAdding()
	{
		m_Phase = ePhase.ADD;
		m_CurrentTime = 0f;
		m_StartDropPosition = m_Asset.position;
		m_TargetPosition = m_Bowl != null ? m_Bowl.BowlContentController.GetBottomPosition() : m_Asset.position;
		m_IsDropping = true;
	}

	protected virtual void UpdateDrop()
	{
		m_CurrentTime += Time.deltaTime;
		float ratio = InterpolationAnimation.GetInterpolationRatio(0, m_DropTime, m_CurrentTime, m_FadeType);
		m_Asset.position = new Vector3(Mathf.Lerp(m_StartDropPosition.x, m_TargetPosition.x, ratio), Mathf.Lerp(m_StartDropPosition.y, m_TargetPosition.y + m_DropOffset, ratio), m_Asset.position.z);
		if (ratio >= m_FadeDropPourcentage && m_Sprites != null)
		{
			float fade = Mathf.Clamp01(1 - (ratio - m_FadeDropPourcentage) / (1 - m_FadeDropPourcentage));
			foreach (LandanoSprite sprite in m_Sprites)
			{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, fade);
			}
		}
		if (m_CurrentTime >= m_DropTime * m_PreStartTime)
		{
			OnTargetReached();
		}
	}

	/// <summary>
	/// The spoon is over the bowl: the pouring starts.
	/// </summary>
	protected void OnTargetReached()
	{
		m_IsDropping = false;
		Raise(m_OnAddAnimationStarted);
	}
	#endregion
}
