using UnityEngine;

/// <summary>
/// A blender worked by a crank (among its subjects): turning the crank its way blends, the blades at full speed;
/// turning it back or letting it go stops the blend. Its blend duration and time out come from the configuration.
/// </summary>
public class ManualBlender : BlenderBase
{
	#region Fields
	public CrankingBehaviour m_CrankingBehaviour;
	#endregion

	#region Public Methods
	public override void Reset()
	{
		base.Reset();
		m_BlendDuration = ConfigurationManager.Instance.GetFloatValue("ManualBlenderDuration", 4.5f);
		m_BlendTimeOut = ConfigurationManager.Instance.GetFloatValue("ManualBlenderTimeOut", 8.0f);
	}

	public override void EnableAppliance(bool enabled)
	{
		base.EnableAppliance(enabled);
		m_CrankingBehaviour.IsActive = enabled;
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject == m_CrankingBehaviour && args is CrankingBehaviour.eStates)
		{
			CrankingBehaviour.eStates state = (CrankingBehaviour.eStates)args;
			bool isTurnedItsWay = (state == CrankingBehaviour.eStates.MOVING_CLOCKWISE && m_CrankingBehaviour.m_RotationDirection == CrankingBehaviour.eRotationDirection.CLOCKWISE)
				|| (state == CrankingBehaviour.eStates.MOVING_COUNTER_CLOCKWISE && m_CrankingBehaviour.m_RotationDirection == CrankingBehaviour.eRotationDirection.COUNTER_CLOCKWISE);
			if (isTurnedItsWay)
			{
				OnBlend();
				m_BlendingSpeed = BLENDER_MAX_SPEED;
			}
			else
			{
				OnStopBlend();
			}
		}
	}
	#endregion
}
