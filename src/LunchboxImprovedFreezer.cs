using UnityEngine;
using TelraTia.Settings.Configurations;

/// <summary>
/// Lunchbox improved freezer, that uses custom fail values, and 
/// different failstart values 
/// </summary>
public class LunchboxImprovedFreezer : LunchboxFreezer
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
		 
		m_CompletionRatioIncrementStep = GetApplianceParameterFloat( "ImprovedRatePerSecond" );
		m_CompletionRatioDecrementStep = m_CompletionRatioIncrementStep * 2;
	}
	#endregion
}
