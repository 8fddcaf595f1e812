/*
 * Bowl with two states: EMPTY changes no objects and EGG_BEGONE hides the ingredients object.
 * Awake and Reset set EMPTY. Any accepted UpdateState call advances EMPTY to EGG_BEGONE after the
 * base bowl update, and a bowl already in EGG_BEGONE stays there.
 */
using System;
using UnityEngine;

public class CupcakeBowl : Bowl
{
	/// <summary>
	/// Member order matters: UpdateState accepts indices up to the number of names minus one, here
	/// 1.
	/// </summary>
	enum eState
    {
        EMPTY,
        EGG_BEGONE
    }
	
	eState m_CurrentState;
		
	[SerializeField] GameObject m_Ingredients = null;
	
	//=========================================================================================================================================	
	#region Methods (3) [Awake, Reset, Protected/Private Methods (2)]
	
	// Inherited Methods (4) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  Awake(), Reset(), UpdateState(), AddSprinkles().
	
	// Inherited Methods (4) [NEVER OVERRIDDEN BY DERIVED CLASSES]:  SetBackground(), UpdateContent(), GetAverageTint(), 
	//														         BowlContentController (property).
	
    protected override void Awake()
    {
		base.Awake();
        // Reset runs at Awake so the bowl starts in EMPTY.
        Reset();
    }

    public override void Reset()
	{
		base.Reset();
		
		SetState( eState.EMPTY );
	} // end Reset().
	//=========================================================================================================================================	
    public override void UpdateState( int stateIndex )
    {
        // With two states, an index of 2 or more logs a warning and leaves both the base and this
        // bowl unchanged.
        if( stateIndex > Enum.GetNames(typeof(eState)).Length - 1 )
        {
            Debug.LogWarning( "Invalid state index (" + stateIndex + ").", gameObject );
            return;
        }
		
		base.UpdateState ( stateIndex );

        // The new state comes from the current one; stateIndex only goes to the base.
        switch( m_CurrentState )
        {
        case eState.EMPTY:
            SetState( eState.EGG_BEGONE );
            break;
        }
    } // end UpdateState().
	//=========================================================================================================================================	
	/// <summary>
	/// This method changes the bowl's properties based upon the attribute value. In this
    /// case, it will update the gameobject painted on the splash sprite. This method is 
    /// meant to be inherited.
    /// </summary>
    void SetState(eState state)
	{	
	    m_CurrentState = state;
		
        switch( m_CurrentState )
		{
		case eState.EGG_BEGONE:
			// Setting EMPTY again leaves the ingredients as they are.
			m_Ingredients.SetActive( false );			
			break;
		}
	}
	//=========================================================================================================================================	
	#endregion Methods (5) [Awake, Reset, Inherited, Protected/Private Methods (1)]	
	//=========================================================================================================================================	
} // end CupcakeBowl class.
