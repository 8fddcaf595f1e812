using UnityEngine;

public class FlourSpoonAnimation : SpoonAnimation
{
	[Range(0f, 1f)] [SerializeField]
	protected float m_XMovementPercentage = 0.25f;

	[Range(0f, 1f)] [SerializeField] 
	protected float m_RotationStartPercentage = 0.18f;

	[Range(0f, 1f)] [SerializeField]
	protected float m_RotationEndPercentage = 0.28f;

	[SerializeField]
	protected float m_RotationAmount = 45.0f;

	protected override void UpdateDrop()
	{
		m_CurrentTime += Time.deltaTime;
		// One ratio drives all three effects: movement, tilt and fade.
		float xRatio = InterpolationAnimation.GetInterpolationRatio(0, m_DropTime, m_CurrentTime, m_FadeType);

		// X is scaled by the movement percentage, so with 0.25 a ratio of 0.1 gives 40% of the
		// way, and Lerp clamping holds X at the target from 0.25 on; Y moves over the whole drop.
		m_Asset.position = new Vector3( Mathf.Lerp(m_StartDropPosition.x, m_TargetPosition.x, xRatio / m_XMovementPercentage),
			                            Mathf.Lerp(m_StartDropPosition.y, m_TargetPosition.y + m_DropOffset, xRatio),
										m_Asset.position.z );

		if (xRatio >= m_RotationStartPercentage && xRatio <= m_RotationEndPercentage)
		{
			// With the defaults, a ratio of 0.23 gives (0.05 / 0.10) × 45 = 22.5 degrees; outside
			// this window the last rotation is kept.
			m_Asset.localRotation = Quaternion.Euler (0.0f, 0.0f, ((xRatio - m_RotationStartPercentage) / (m_RotationEndPercentage - m_RotationStartPercentage)) * m_RotationAmount);
		}

		if (xRatio >= m_FadeDropPourcentage)
		{
			// Maps ratios from the fade start up to 1 onto a factor from 1 down to 0.
			float fade = Mathf.Clamp01(1 - (xRatio - m_FadeDropPourcentage) / (1 - m_FadeDropPourcentage));
			if (m_Sprites != null)
			{
				foreach (LandanoSprite sprite in m_Sprites)
				{
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a * fade);
				}
			}
		}

		// Check for completion
		float targetTime = m_DropTime * m_PreStartTime;
		// Completion depends on elapsed time reaching the drop time scaled by m_PreStartTime, not
		// on the ratio.
		if (m_CurrentTime >= targetTime)
		{
			OnTargetReached();
		}
	}
}
