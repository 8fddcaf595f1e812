/*
 * Makes the knife's slicing sound follow movement. Every tool move plays the sound after the base
 * handling. Each Update, after the base update, stops the sound if slicing has ended while it is
 * still marked as playing, so a still touch goes silent.
 */
using UnityEngine;
//==============================================================================================================================================
/*
 * HELLO KITTY LUNCHBOX APP == NOTES == 12/07/2015 ==
 *
 * LunchboxRegularKnife extends RegularKnife.  The original RegularKnife's StopSlicingSFX() method
 * is called whenever its touch is stopped during slicing so it may not be possible to stop the
 * slicing sound during touch stationary period.  By extending LunchboxRegularKnife from RegularKnife
 * class, we can overwrite its behaviour and stop the slicing sound in Update().
 */
//==============================================================================================================================================
public class LunchboxRegularKnife : RegularKnife
{
	//===========================================================================================================================================
	#region  Methods  (3)  [Reset, Derived-Specific (3), Protected/Private Methods]
	
	// Inherited Methods (1 of 1) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  OnToolMoved(), PlaySlicingSFX(), Update().

	// Inherited Methods  (0)  		[NEVER OVERRIDDEN BY DERIVED CLASSES]:  None.

	/// <summary>
	/// Updates the sound of the knife every frame.
	/// </summary>
	protected override void Update()
	{
		// The base update runs before the sound check.
		base.Update();
		
		// Turn off the slicing sound in case the touch is not moved.
		if( !m_IsSlicing && m_IsPlayingSLicingSFX ) StopSlicingSFX();
	} // end Update().
	
	/// <summary>
	/// Handles what to do when the knife is moved.
	/// </summary>
	protected override void OnToolMoved()
	{
		base.OnToolMoved();
		
		// Played on every move; the Update check ends it once slicing stops.
		PlaySlicingSFX();
	} // end OnToolMoved().

	#endregion  Methods  (9)  [Reset, Derived-Specific (8), Protected/Private Methods]
	//-------------------------------------------------------------------------------------------------------------------------------------	                                                             

} // end LunchboxRegularKnife class. (9)
