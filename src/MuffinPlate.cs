/*
 * Plate that walks three states. EMPTY_PLATE shows the top view and hides the side view, CUP moves the bowl content
 * controller to its next sub container, and OVEN shows the side view and hides the top view. Awake
 * and Reset set EMPTY_PLATE, and each accepted UpdateState call moves one step forward, stopping
 * at OVEN. UpdateCups stores the chosen cup id and swaps the front and back side-view cup sprites
 * to match. Food coloring reaches the base only on the first call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MuffinPlate : Bowl
{
	enum eState
    {
        EMPTY_PLATE,
        CUP,
        OVEN
    }
	
	/// <summary>
	/// Suffixes added to the cup id to form each layer's sprite name.
	/// </summary>
	private const string BACK 			= "Back";
	private const string FRONT 			= "Front";
	
	/// <summary>
	/// Shown only on entering OVEN, hidden in EMPTY_PLATE.
	/// </summary>
	[SerializeField] GameObject m_SideView = null;
	/// <summary>
	/// Hidden on entering OVEN, shown again in EMPTY_PLATE.
	/// </summary>
	[SerializeField] GameObject m_TopView = null;

	
	/// <summary>
	/// Last cup id given to UpdateCups; null until then.
	/// </summary>
	string m_MuffinCupPrefix;
	
	/// <summary>
	/// Cups in front of the muffin, switched to the id plus Front; m_SideViewCupsBack gets the id
	/// plus Back.
	/// </summary>
	[SerializeField] List<LandanoSprite>	m_SideViewCupsFront;
	[SerializeField] List<LandanoSprite>  m_SideViewCupsBack;
	
	/// <summary>
	/// UpdateState chooses the next state from this.
	/// </summary>
	eState m_CurrentState;
	
	/// <summary>
	/// Set on the first AddFoodColoring call and never cleared in this class, Reset included.
	/// </summary>
	bool m_FoodColorAdded = false;

	//=========================================================================================================================================	
	#region Methods  (5)  [Awake, Reset, Inherited (2), Protected/Private Methods (1)]:
	
	// Inherited Methods (4) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  Awake(), Reset(), UpdateState(), AddFoodColoring().
	
	// Inherited Methods (4) [NEVER OVERRIDDEN BY DERIVED CLASSES]:  SetBackground(), UpdateContent(), GetAverageTint(), 
	//														         BowlContentController (property).

    public string MuffinCupPrefix { get {return m_MuffinCupPrefix;} }
	//=========================================================================================================================================	
    protected override void Awake()
    {
		base.Awake();
        // Runs Reset so the plate starts at EMPTY_PLATE.
        Reset();
    }
	    
    public override void Reset()
	{
		base.Reset();

		SetState( eState.EMPTY_PLATE );
	} // end Reset().
	//=========================================================================================================================================	
    public override void UpdateState( int stateIndex = 0 )
    {
        // Three states allow indices 0 to 2; 3 or more logs a warning and changes nothing.
        if( stateIndex > Enum.GetNames(typeof(eState)).Length - 1 )
        {
            Debug.LogWarning( "Invalid state index (" + stateIndex + ").", gameObject );
            return;
        }

		base.UpdateState( stateIndex );
		
        // Moves one state on from the current one; from OVEN no case matches, so the plate stays
        // there.
        switch( m_CurrentState )
        {
        case eState.EMPTY_PLATE:
            SetState( eState.CUP );
            break;
		case eState.CUP:
			SetState( eState.OVEN );
			break;
        }
    } // end UpdateState().
	//=========================================================================================================================================	
	/// <summary>
	/// Updates the cup depending on the set cupID.
	/// </summary>
	/// <param name="cupId">Cup ID.</param>
	public void UpdateCups(string cupId)
	{	
		m_MuffinCupPrefix = cupId;
		
		// For example, a cup id of Pink switches the sprites to PinkFront and PinkBack.
		foreach( LandanoSprite muffinCup in m_SideViewCupsFront )
		    muffinCup.SwitchSprite( cupId + FRONT );
		
		foreach( LandanoSprite muffinCup in m_SideViewCupsBack )
		    muffinCup.SwitchSprite( cupId + BACK );
	} // end UpdateCups().
	//=========================================================================================================================================	
	/// <summary>
	/// Adds the food coloring that is applied to the top view (adding it to the child
	/// muffin plate would wrongly apply it to both).
	/// </summary>
	public override void AddFoodColoring(string ingredientName, float quantity)
	{
		if(!m_FoodColorAdded)
		{
			// Later calls are ignored, so only the first coloring reaches the base.
			m_FoodColorAdded = true;
			base.AddFoodColoring(ingredientName, quantity);
		}
	}
	//=========================================================================================================================================	
	/// <summary>
	/// This method changes the plates' properties based upon the attribute value. In this
    /// case, it will show or hide the side and top views, or move on to the next
    /// sub container. This method is meant to be inherited.
    /// </summary>
    void SetState( eState state )
	{	
		m_CurrentState = state; // Switch to the new state.
		
        switch( m_CurrentState )
		{
		case eState.EMPTY_PLATE:
			m_SideView.SetActive(false);			
			m_TopView.SetActive(true);
			break;
		case eState.OVEN:
			m_SideView.SetActive(true);
			m_TopView.SetActive(false);
			break;
		case eState.CUP:
			// Each entry into CUP increments the index once more.
			m_BowlContentController.SubContainerIndex++;
			break;
		} //end switch.
		
	} // end SetState().
	//=========================================================================================================================================	
	#endregion Methods (5) [Awake, Reset, Inherited (2), Protected/Private Methods (1)]	
	//=========================================================================================================================================	
}
