/*
 * Spins or stops the blender's blade animation in response to cranking notifications. The blades
 * spin only while the crank moves in the direction set on m_CrankingBehaviour, and they stop on
 * the opposite direction or when cranking stops. The animator is looked up each time the appliance
 * is enabled, so notifications before that have no effect here.
 */
using UnityEngine;
using TelraTia.Extensions;

public class CustomManualBlender : ManualBlender
{
  	    
   /// <summary>
   /// Stays null until EnableAppliance finds a BlenderBladeAnimator on the controller.
   /// </summary>
   BlenderBladeAnimator blenderBladeAnimator;

    /// <summary>
    /// Enables the appliance.
    /// </summary>
    public override void EnableAppliance ( bool enabled )
	{
		base.EnableAppliance(enabled);


        if (m_BlenderController != null)
        {
            blenderBladeAnimator = m_BlenderController.gameObject.GetComponent<BlenderBladeAnimator>();
        }
	}

    /// <summary>
    /// Raises the notify event.
    /// </summary>
    /// <param name="subject">Subject.</param>
    /// <param name="args">Arguments.</param>
    public override void OnNotify( ISubject subject, object args )
	{
		base.OnNotify( subject, args );

        // Only cranking-state notifications drive the blades; every other notification goes only
        // to the base.
        if ( blenderBladeAnimator && subject is CrankingBehaviour && args is CrankingBehaviour.eStates ) {
            
            switch ((CrankingBehaviour.eStates)args)
            {

                case CrankingBehaviour.eStates.MOVING_CLOCKWISE:

                    // For example, with the direction set to CLOCKWISE, MOVING_CLOCKWISE starts
                    // the blades and MOVING_COUNTER_CLOCKWISE stops them.
                    if (m_CrankingBehaviour.m_RotationDirection == CrankingBehaviour.eRotationDirection.CLOCKWISE)
                    {
                        blenderBladeAnimator.OnStartBlenderBladeAnimation();
                    }
                    else
                    {
                        blenderBladeAnimator.OnStopBlenderBladeAnimation();
                    }
                    break;

                case CrankingBehaviour.eStates.MOVING_COUNTER_CLOCKWISE:

                    if (m_CrankingBehaviour.m_RotationDirection == CrankingBehaviour.eRotationDirection.COUNTER_CLOCKWISE)
                    {
                        blenderBladeAnimator.OnStartBlenderBladeAnimation();
                    }
                    else
                    {
                        blenderBladeAnimator.OnStopBlenderBladeAnimation();
                    }
                    break;

                case CrankingBehaviour.eStates.STOPPED:
                    blenderBladeAnimator.OnStopBlenderBladeAnimation();
                    break;

            }



        }

     
	}	
}
