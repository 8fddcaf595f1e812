/*
 * Exit state that clears the recipe manager's last special order on Init when a manager exists,
 * starts the end phase as soon as it begins, and adds nothing when it ends.
 */
using UnityEngine;

public class CafeteriaExitState : CafeteriaState
{	
	//=========================================================================================================================================	
	#region Methods (9) [Instance, Methods (3), Protected/Private Methods(6)]	
	
	// Inherited (9) > CafeteriaState: OnBegin(), OnEnd(), Init(), FromScreen(), CurrentState(), 
	//       		      			   UpdateAnimation(), UpdateState(), OnEndState(), GetNextStateId().	
	//===============================================================================================================
	/// <summary>
	/// The Cafeteria cycle has four states after initialization:
	/// ENTER_CAFETERRIA, RECIPE CARD SELECTION, WALK_TO_TABLE, GRAB_BOX.  The method
	/// specifies what to do when the class object is initialized.  Overridden
	/// from base class (Context), since it must be performed only once.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		// Skipped when there is no recipe manager instance, so none is needed at Init.
		if(RecipeManager.IsInstanceNull == false)
            RecipeManager.Instance.m_LastSpecialOrder = null;
	} // end Init().
	//===============================================================================================================
	/// <summary>
	/// Calls the base class to initialize the first cutscene when the cycle begins,
	/// and then calls StartEndPhase() of base class to start end phase in which 
	/// going to the next scene. 
	/// </summary>
	public override void OnBegin()
	{ 
		base.OnBegin();
		// Ends straight away; no animation or wait runs in this state.
		StartEndPhase();		
	} // end OnBegin().	
	//===============================================================================================================
	public override void OnEnd()
	{
		// Only the base behaviour runs.
		base.OnEnd();
	}
	//===============================================================================================================
	#endregion Methods (9) 	
	//=========================================================================================================================================	
} // end CafeteriaExitState.
