using UnityEngine;

/// <summary>
/// An electric mixer held in a mixture: while the player holds its touchable and moves it around the mixture's centre
/// (when it mixes on movement), the angle it goes round stirs the mixture. The mixture is mixed once the tool has gone
/// m_DegreesToMix round in all; m_ExtraDegreesForExplosion past that, it is over-mixed.
/// </summary>
public class AutomaticMixingTool : MixingToolController
{
	#region Fields
	public BakingTouchableObject m_TouchableObject;
	public ScalableMixture m_Mixture;
	/// <summary>
	/// The volume of the mixture, whose centre the tool goes round.
	/// </summary>
	public Volume m_MixtureVolume;
	public AudioClip m_MixingMoveSFX;
	/// <summary>
	/// Whether the tool leans as it moves away from the centre.
	/// </summary>
	public bool m_Tilt = true;

	[SerializeField]
	protected float m_DegreesToMix = 1440.0f;

	protected float m_ExtraDegreesForExplosion;
	protected bool m_MixOnMovement = true;
	protected float m_MaxMixingDistance;
	protected float m_TotalAngle;

	private Vector3 m_LastTouchPosition;
	private bool m_IsOverMixed;
	#endregion

	#region Properties
	/// <summary>
	/// The share of the mixture that is mixed, from 0 to 1.
	/// </summary>
	public float MixedRatio
	{
		get { return m_DegreesToMix > 0f ? Mathf.Clamp01(m_TotalAngle / m_DegreesToMix) : 1f; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_TouchableObject != null)
		{
			m_TouchableObject.RegisterObserver(this);
		}
	}

	protected virtual void LateUpdate()
	{
	}
	#endregion

	#region Public Methods
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject != m_TouchableObject || !(args is TouchableComponent.TouchableComponentState))
		{
			return;
		}
		switch ((TouchableComponent.TouchableComponentState)args)
		{
			case TouchableComponent.TouchableComponentState.TouchBegan:
				m_LastTouchPosition = m_TouchableObject.transform.position;
				OnToolTouchBegan();
				break;
			case TouchableComponent.TouchableComponentState.TouchMoved:
				if (m_MixOnMovement && Time.deltaTime > 0f)
				{
					OnMixing(AngleAroundCentre(m_LastTouchPosition, m_TouchableObject.transform.position), Time.deltaTime);
					NotifyObservers(eMixingEvent.Mixing);
				}
				m_LastTouchPosition = m_TouchableObject.transform.position;
				break;
			case TouchableComponent.TouchableComponentState.TouchEnded:
			case TouchableComponent.TouchableComponentState.TouchCancelled:
				OnToolTouchEnded();
				break;
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void OnToolTouchBegan()
	{
	}

	protected virtual void OnToolTouchEnded()
	{
	}

	/// <summary>
	/// Stirs the mixture by the angle the tool went round in the time.
	/// </summary>
	protected virtual void OnMixing(float deltaAngle, float deltaTime)
	{
		AddTotalAngle(Mathf.Abs(deltaAngle));
		m_Mixture.Mix(deltaAngle / deltaTime, deltaAngle, MixedRatio);
	}

	protected void AddTotalAngle(float angle)
	{
		m_TotalAngle += angle;
		if (!m_IsOverMixed && m_TotalAngle >= m_DegreesToMix + m_ExtraDegreesForExplosion)
		{
			m_IsOverMixed = true;
			NotifyObservers(eMixingEvent.OverMixed);
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The angle, in degrees from -180 to 180, from one point to the other around the mixture's centre.
	/// </summary>
	private float AngleAroundCentre(Vector3 from, Vector3 to)
	{
		Vector3 centre = m_MixtureVolume != null && m_MixtureVolume.m_Volume != null ? m_MixtureVolume.m_Volume.position : m_Mixture.transform.position;
		float angle = (Mathf.Atan2(to.y - centre.y, to.x - centre.x) - Mathf.Atan2(from.y - centre.y, from.x - centre.x)) * Mathf.Rad2Deg;
		return Mathf.Repeat(angle + 180f, 360f) - 180f;
	}
	#endregion
}
