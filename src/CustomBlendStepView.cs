using UnityEngine;

/// <summary>
/// Custom blend step view that keeps the selection button observed by the current blender.
/// </summary>
public class CustomBlendStepView : BlendStepView
{
	#region ApplianceView
	/// <summary>
	/// Inits the appliance.
	/// </summary>
	/// <param name="applicance">Applicance.</param>
	protected override void InitAppliance( ApplianceTool applicance )
	{
		base.InitAppliance( applicance );

		m_ApplianceToolSelectionButton.RegisterObserver( m_CurrentBlenderBase );

	}

	/// <summary>
	/// Replaces the appliance.
	/// </summary>
	/// <param name="appliance">Appliance.</param>
	protected override void ReplaceAppliance( ApplianceTool appliance )
	{
		m_ApplianceToolSelectionButton.UnregisterObserver( m_CurrentBlenderBase );

		base.ReplaceAppliance( appliance );

	}
	#endregion
}
