using UnityEngine;
using TelraTia.Settings.Configurations;

/// <summary>
/// Lunchbox basic freezer, that uses fail values from the related combination, 
/// and different failstart values 
/// </summary>
public class LunchboxBasicFreezer : LunchboxFreezer
{
	#region Private Methods
	//===================================================================================
	/// <summary>
	/// Initializes the appliance parameters.
	/// </summary>
	//===================================================================================
	protected override void InitializeApplianceParameters()
	{
		base.InitializeApplianceParameters();

		m_CompletionRatioIncrementStep 	= GetApplianceParameterFloat( "BasicRatePerSecond" );
		m_CompletionRatioDecrementStep 	= m_CompletionRatioIncrementStep * 2;
	}
	#endregion
}
