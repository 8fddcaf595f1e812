/*
 * Adds a spinning fan to the muffin oven. Each time the base oven raises completion the fan speeds
 * up, and each time completion falls or the oven sits in its finished state the fan slows down.
 * Every speed change goes through SetFanSpeed, which clamps the shared m_FanSpeed between the
 * inspector minimum and maximum, and UpdateMeter then turns the fan transform by that speed. The
 * completion rates are re-read under the improved-oven key after the base has loaded its own
 * values, so they replace the basic rates.
 */
using UnityEngine;
using System.Collections;									// To use Hashtable.
using System;											// Required for System.Convert and System.Exception.
//=========================================================================================================================================
public class LunchboxImprovedOven : LunchboxOven
{
	/// <summary>
	/// Transform that RotateFan turns about its local z axis; with none assigned the speed is still
	/// tracked but nothing turns.
	/// </summary>
	[SerializeField]
	private Transform m_Fan							= null;
	/// <summary>
	/// Lower clamp for m_FanSpeed; a value above zero keeps the fan turning after any speed change
	/// has run.
	/// </summary>
	[Range(0f, 100f)]
	[SerializeField]
	private float m_FanMinSpeed						= 0f;
	/// <summary>
	/// Current speed in degrees applied per UpdateMeter call; only SetFanSpeed and Reset write it.
	/// </summary>
	private float m_FanSpeed						= 0f;
	/// <summary>
	/// Added on each IncreaseCompletion call; with the defaults 0, 3 and 40 the speed goes 3, 6,
	/// ... 39, then clamps to 40 on the fourteenth call.
	/// </summary>
	[Range(0f, 10f)]
	[SerializeField]
	private float m_FanSpeedIncrementStep			= 3f;
	/// <summary>
	/// Subtracted on each DecreaseCompletion or FinishedStateBehaviour call; with the defaults it
	/// takes twenty calls to bring the speed from 40 back to 0.
	/// </summary>
	[Range(0f, 10f)]
	[SerializeField]
	private float m_FanSpeedDecrementStep			= 2f;
	/// <summary>
	/// Upper clamp for m_FanSpeed, and so the largest turn in degrees per UpdateMeter call.
	/// </summary>
	[Range(0f, 100f)]
	[SerializeField]
	private float m_FanMaxSpeed						= 40f;

	//-------------------------------------------------------------------------------------------------------------------------------------
	#region  Methods  (12)  [Reset, Protected/Private Methods]

	// Inherited Methods  (1) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  Reset().

	// Inherited Methods  (5) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  UpdateMeter(), InitializeApplianceParameters(), 
	//																      IncreaseCompletion(), DecreaseCompletion(), FinishedStateBehaviour().
    //=================================================================================================================================
	/// <summary>
	/// Sets this Oven object to its default state when reset.  Has no effect on ovens 
	/// not using BoilOven's interactive setup.  When overriding this method, remember to
	/// call the base class version of it first (e.g. the "base.Reset();" line).
	/// </summary>
	public override void Reset()
	{
		// The base oven state is reset first; the fan fields are restored afterwards.
		base.Reset();
		
		// Set directly rather than through SetFanSpeed, so it becomes zero even when m_FanMinSpeed
		// is above zero; the next speed change clamps it back into range.
		m_FanSpeed = 0;										// Start the fan at rest.
		// Assigns world rotation, so the fan lines up with world axes whatever its parent's
		// rotation.
		if(m_Fan != null)
			m_Fan.rotation = Quaternion.Euler(Vector3.zero);	// Sets the fan pointing straight up.
	} // end Reset().
    //=================================================================================================================================
	/// <summary>
	/// Retrieve values from file and store them as variables and/or compute 
	/// other variables that use them.  This method is meant to be inherited.
	/// </summary>
	protected override void InitializeApplianceParameters()
	{
		// Get the appliance parameters.
		base.InitializeApplianceParameters();
		
		//-------------------------------------------------------------------------------------
		// Retrieve the oven values specific to this type of Lunchbox Oven appliance.

        // This is the value to apply to the dessert's "completion level" for every second 
        // the oven button is pushed down (the appliance is also known as the "improved 
        // oven type".
		m_CompletionRatioIncrementStep = GetApplianceParameterFloat("ImprovedRatePerSecond");
		
		// This is the value to decrement the dessert's "completion level" for every second 
		// the oven button is pushed down (the oven decrements the completion level when the 
        // button is released).
		m_CompletionRatioDecrementStep = m_CompletionRatioIncrementStep * 2f;	
	} // end InitializeApplianceParameters().	
	//=================================================================================================================================
	/// <summary>
	/// Updates the state of the oven based upon the current level of completion  and
	/// any animations related to that state (e.g. fan speeding up/slowing down).
	/// </summary>
	protected override void DecreaseCompletion()
	{
		// The completion change comes first; the fan then slows by one decrement step, stopping at
		// m_FanMinSpeed.
		base.DecreaseCompletion();
		SetFanSpeed(m_FanSpeed - m_FanSpeedDecrementStep);
	} // end DecreaseCompletion().
	//=================================================================================================================================
	/// <summary>
	/// Updates the state of the oven based upon the current level of completion and
	/// any animations related to that state (e.g. fan speeding up/slowing down).
	/// </summary>
	protected override void IncreaseCompletion()
	{
		base.IncreaseCompletion();
		// Speeds the fan by one increment step after the base raises completion, capped at
		// m_FanMaxSpeed.
		SetFanSpeed(m_FanSpeed + m_FanSpeedIncrementStep);
	} // end IncreaseCompletion().
	//=================================================================================================================================
	/// <summary>
	/// Performs any behaviours necessary when the oven is in its FINISHED state.  This 
	/// method is meant to be inherited.
	/// </summary>
	protected override void FinishedStateBehaviour()
	{
		base.FinishedStateBehaviour();
		// The fan keeps slowing while the oven is finished, so it winds down to the minimum
		// instead of stopping at once.
		SetFanSpeed(m_FanSpeed - m_FanSpeedDecrementStep);
	} // FinishedStateBehaviour().
	//=================================================================================================================================
	/// <summary>
	/// Update animations relative to the completion ratio. This method is meant be
	/// inherited (i.e. called by deriving classes like the LunchboxImprovedOven class).
	/// </summary>
	protected override void UpdateMeter()
	{
		base.UpdateMeter();
		// Turns the fan after the base meter update, once per UpdateMeter call.
		RotateFan();
	} // end UpdateMeter().
	//=================================================================================================================================
	/// <summary>
	/// Update the rotation based upon the current fan speed (zero means no rotation).
	/// </summary>
	private void RotateFan()
	{	
		if(m_Fan != null)
		{
			// Euler angles about z; a speed of 40 turns the fan 40 degrees on this call, with no
			// scaling by frame time.
			Vector3 values = Vector3.forward * m_FanSpeed;
			
			// Transform.Rotate adds to the current rotation in local space by default, so the fan
			// keeps spinning while the speed is above zero.
			m_Fan.Rotate(values);						// Turn the fan to match the current fan speed.	
		
		} // end null m_Fan "If" block.
	} // end RotateFan().
	//=================================================================================================================================
	/*
	 * This method sets the fan speed to a value within the minimum and maximum values.
	 */
	/// <summary>
	/// Sets the fan speed to a value within a certain range.
	/// </summary>
	private void SetFanSpeed(float speed)
	{	
		// For example, with a range of 0 to 40, a request of 42 stores 40 and a request of -2
		// stores 0.
		m_FanSpeed = Mathf.Clamp(speed, m_FanMinSpeed, m_FanMaxSpeed);	
		
	} // end SetFanSpeed().
	//=================================================================================================================================
	#endregion  Methods  (11)  [Reset, Protected/Private Methods]
	//-------------------------------------------------------------------------------------------------------------------------------------
} // end LunchboxImprovedOven class (17).
