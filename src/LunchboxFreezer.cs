using UnityEngine;
using System.Collections;
using TelraTia.Settings.Configurations;

/// <summary>
/// Lunchbox freezer.
/// </summary>
public class LunchboxFreezer : Freezer 
{
	#region private properties
	/// <summary>
	/// The appliance parameters.
	/// </summary>
	private const string    APPLIANCE_PARAMETERS_KEY 	= "Freezer";

	/// <summary>
	/// The hint.
	/// </summary>
	[SerializeField]
	private HintAnimation m_Hint = null;

	/// <summary>
	/// The appliance parameters.
	/// </summary>
	private System.Collections.Hashtable m_ApplianceParameters = null;
	#endregion

	#region MonoBehaviour Messages
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		StopInactivity();
	}
	#endregion

 	//===================================================================================
	/// <summary>
	/// Reset this instance.
	/// </summary>
	//===================================================================================
	public override void Reset()
	{
		base.Reset();

		StartInactivity();
	}

	//===================================================================================
	/// <summary>
	/// Init this instance.
	/// </summary>
	/// <param name="dessert">Dessert.</param>
	//===================================================================================
	public override void Init(RecipeItem dessert)
	{
		base.Init(dessert);

		StartInactivity ();
	}

	#region Protected Methods
	//===================================================================================
	/// <summary>
	/// Gets the appliance parameter.
	/// </summary>
	/// <returns>The appliance parameter.</returns>
	/// <param name="key">Key.</param>
	//===================================================================================
	protected float GetApplianceParameterFloat( string key )
	{
		if( m_ApplianceParameters == null )
		{
			m_ApplianceParameters 	= GenericFunctions.LoadValues( APPLIANCE_PARAMETERS_KEY );			
		}
		
		object rateValue = m_ApplianceParameters[ key ];
		
		float rate 		= System.Convert.ToSingle( rateValue );
		
		return rate;
	}

	//===================================================================================
	/// <summary>
	/// Initializes the appliance parameters.
	/// </summary>
	//===================================================================================
	protected override void InitializeApplianceParameters()
	{
		m_CompletionRatioIncrementStep 	= GetApplianceParameterFloat( "BasicRatePerSecond" );
		m_CompletionRatioDecrementStep 	= m_CompletionRatioIncrementStep * 2;

		m_FailStateStartThreshold 		= GetApplianceParameterFloat( "FailStart" );
		m_OkStateStartThreshold 		= GetApplianceParameterFloat( "OkStart" );
	}

	/// <summary>
	/// Raises the button down event.
	/// </summary>
	protected override void OnButtonDown()
	{
		base.OnButtonDown();

		StopInactivity ();
	}

	/// <summary>
	/// Raises the button released event.
	/// </summary>
	protected override void OnButtonReleased()
	{
		base.OnButtonReleased();

		StartInactivity ();
	}
	
	/// <summary>
	/// Successes the state behaviour.
	/// </summary>
	protected override void SuccessStateBehaviour()
	{
		StopInactivity();

		base.SuccessStateBehaviour();
	}
	
	/// <summary>
	/// Raises the fail state event.
	/// </summary>
	protected override void OnFailingState()
	{
		base.OnFailingState ();
		
		//play fail sfx
		if( !m_FailSFXPlayed )
		{
			AudioManager.Instance.PlaySFX( m_FailSFX );
		}
		
		m_FailSFXPlayed = true;
	}
	
	/// <summary>
	/// Fails the state behaviour.
	/// </summary>
	protected override void FailStateBehaviour()
	{
		StopInactivity();

		base.FailStateBehaviour();
	}

	private void StartInactivity()
	{
		m_Hint.StartAnimation();
	}

	private void StopInactivity()
	{
		m_Hint.StopAnimation();
	}
	#endregion
}
