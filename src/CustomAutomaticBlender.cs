using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Custom automatic blender.
/// </summary>
public class CustomAutomaticBlender : AutomaticBlender 
{
	private BlenderBladeAnimator blenderBladeAnimator;
	private bool m_SwitchingBlenders = false;

	#region MonoBehaviour
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		m_BlendingButton.m_UseMultiTouches = true;

	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		BakingPausePanelController.Instance.gameObject.SetActive( true );
	}

	#endregion
	
	#region ApplianceBase
	/// <summary>
	/// Enables the appliance.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> show tool.</param>
	public override void EnableAppliance (bool enabled)
	{
		base.EnableAppliance (enabled);

		m_SwitchingBlenders = false;

		if( m_BlenderController != null )
		{
			blenderBladeAnimator = m_BlenderController.gameObject.GetComponent<BlenderBladeAnimator>();
		}

		if( m_BlendingButton != null)
		{
			CyclingAnimationHint hintAnimation = m_BlendingButton.GetComponentInChildren<CyclingAnimationHint>();

			if(hintAnimation != null && hintAnimation.PlayOnStart)
			{
				hintAnimation.StartAnimation();
			}
		}
	}
		
	/// <summary>
	/// Raises the notify event.
	/// </summary>
	/// <param name="aSubject">A subject.</param>
	/// <param name="aArgs">A arguments.</param>
	public override void OnNotify( ISubject aSubject, object aArgs )
	{
		if (blenderBladeAnimator) 
		{
			//we need to do this because buttons don't call onclick events on android as they do in iOS.
			if( m_BlendingButton.IsDown( aSubject, aArgs ) && !m_SwitchingBlenders )
			{
				OnBlend();
				
				blenderBladeAnimator.OnStartBlenderBladeAnimation();
				BakingPausePanelController.Instance.gameObject.SetActive( false );
			} 
			else if( m_BlendingButton.IsFired( aSubject, aArgs ) || m_BlendingButton.IsCanceled( aSubject, aArgs ) || m_BlendingButton.IsUp( aSubject, aArgs ) ) 
			{
				OnStopBlend();

				blenderBladeAnimator.OnStopBlenderBladeAnimation();
				BakingPausePanelController.Instance.gameObject.SetActive( true );
			}
			else if( aSubject is LockedApplianceToolSelectionButton )
			{	
				m_SwitchingBlenders = true;

				blenderBladeAnimator.OnStopBlenderBladeAnimation();
				BakingPausePanelController.Instance.gameObject.SetActive( true );
				OnStopBlend();

				m_BlendingSpeed = 0;
				UpdateBlenderAnimation();
			}
		}
	} 
	#endregion

}
