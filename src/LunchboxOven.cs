/*
 * Drives the muffin oven on top of the base Oven. It reads its heating rate and state thresholds
 * from a parameter table loaded on first use. It scrubs a frozen rising animation on every muffin
 * to the highest completion reached, and shows a hint animation while the player is idle. Holding
 * the button starts smoke and hides the hint; releasing it restarts the idle timer, whose
 * completion restarts itself so the hint keeps returning. On failure, a one-second timer darkens
 * every muffin's base color toward black and then sets the FAIL state; Update ticks both timers
 * before the base update.
 */
using UnityEngine;
using System.Collections;									// To use Hashtable.
using System;												// Required for Convert and Exception.
//=========================================================================================================================================
public class LunchboxOven : Oven
{
	/// <summary>
	/// Passed to GenericFunctions.LoadValues on the first parameter lookup; the loaded table is
	/// then cached in m_ApplianceParameters.
	/// </summary>
	private const string APPLIANCE_PARAMETERS_KEY = "Oven";	// The key string used to query the appliance parameter file (*** should match the .json name).
	/// <summary>
	/// Clip used for playing, freezing and scrubbing each muffin; every Animation under
	/// m_MuffinObjects needs a clip by this name.
	/// </summary>
	private const string OVEN_INSIDE_ANIMATION_NAME = "CupCakeRising";

	//=========================================================================================================================================
	/// <summary>
	/// This Oven deals with potentially burning the muffins when left in for too long 
	/// as well as having a wiggling fan interaction after a certain threshold is reached 
	/// (so players know they're close to earning a perfect score). Check the Oven class 
	/// and it's child classes for more thorough documentation.
	/// </summary>
	[SerializeField]
	private GameObject m_MuffinObjects		= null;
	/// <summary>
	/// Idle hint: StartInactivity starts its animation and StopInactivity stops it.
	/// </summary>
	[SerializeField]
	private HintAnimation m_Hint		    = null;
	/// <summary>
	/// Smoke effect started when the button goes down and stopped on Reset.
	/// </summary>
	[SerializeField]
	private SmokeCreator m_Smoke			= null;
	/// <summary>
	/// Every Animation under m_MuffinObjects, inactive ones included, collected when the interior
	/// animation is initialized; Reset and UpdateInteriorAnimation walk this array.
	/// </summary>
	private Animation[] m_Animations		= null;
	/// <summary>
	/// Runs the one-second blackening; its update callback darkens the muffins and its done
	/// callback sets FAIL.
	/// </summary>
	private Timer m_BlackenMuffinTimer		= new Timer(1f);
	/// <summary>
	/// Fifteen-second idle timer; when done it calls StartInactivity, which starts it again.
	/// </summary>
	private Timer m_InactivityTimer			= new Timer(15f);
	/// <summary>
	/// Highest normalized completion reached so far; the rising animation only ever moves forward
	/// to it, so muffins don't shrink when completion drops.
	/// </summary>
	private float m_TopRatio				= 0f;
	/// <summary>
	/// Loaded on the first lookup and reused for every later key.
	/// </summary>
	private Hashtable m_ApplianceParameters = null;
	/// <summary>
	/// Taken from the incoming bowl in Init; restores the muffins and is the starting color for
	/// blackening.
	/// </summary>
	private Color m_InitialTint				= new Color();
	
	//=============================================================================================================================================	
	#region  Methods  (12)  [Inherited (3), Reset (1), Protected/Private Methods (8)]
	
	// Inherited Methods  (4) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  Update(), Init(), OnDestroy(), Reset().
	
	// Inherited Methods  (8) [SOMETIMES OVERRIDDEN BY DERIVED CLASSES]:  OnButtonDown(), OnButtonReleased(), SuccessStateBehaviour(),
	//																      FailStateBehaviour(), InitializeApplianceParameters(),
	//															 	      InitializeOvenAnimation(), UpdateOvenAnimation(), PlayFailAnimation().
	
    //==================================================================================================================================
	protected override void OnDestroy()
	{	
		// After the base teardown, the hint is stopped and the idle callback is unhooked so the
		// timer no longer calls back into this oven.
		base.OnDestroy();
		
		StopInactivity();
		if(m_InactivityTimer != null)
		{
			m_InactivityTimer.m_OnDone -= StartInactivity;
		}
	} // end OnDestroy().
	//==================================================================================================================================
	// This needs to be kept in case other ovens use it.
	protected override void Update()
	{
		if(m_BlackenMuffinTimer != null)
		{
			m_BlackenMuffinTimer.Update();
		}
		
		if(m_InactivityTimer != null)
		{
			m_InactivityTimer.Update();
		}
		
		base.Update();
	} // end Update().
	//==================================================================================================================================
	/// <summary>
	/// Sets this Oven object to its default state when reset.  Has no effect on  ovens 
	/// not using MuffinOven's interactive setup.  When overriding this method, remember 
	/// to call the base class version of it first (e.g. the "base.Reset();" line).
	/// </summary>
	public override void Reset()
	{
		// Restores the initial tint; through ResetMuffinColor this also restarts the idle timer
		// and hint.
		ResetMuffinColor();
		m_Smoke.Stop();
		// Stops any blackening in progress.
		m_BlackenMuffinTimer.Stop();	
		// Must be zeroed before ResetAnimation, which places each clip at length times m_TopRatio,
		// so the muffins return to the start of the rise.
		m_TopRatio = 0f;									
		ResetAnimation();
		
		// The base reset runs after the muffin state is cleared.
		base.Reset();
	} // end Reset().
	//==================================================================================================================================
	/// <summary>
	/// Initilizes the cupcake maker with completion level and animation information 
	/// depending on the type of implementation chosen.
	/// </summary>
	// Function for when something comes in the muffin oven.
	public override void Init(RecipeItem dessert)
	{
		
		// The dessert must carry a Bowl component; its average tint becomes the muffin color.
		Bowl item			       = dessert.GetComponent<Bowl>();
		m_InitialTint		       = item.GetAverageTint();
		
		m_InactivityTimer.m_OnDone -= StartInactivity;
		m_InactivityTimer.m_OnDone += StartInactivity;
		// The tint is read first so the muffins are painted with the new dessert's color.
		ResetMuffinColor();
		StartInactivity();

		// Base Init runs after the muffin setup.
		base.Init( dessert );
	} // end Init().
	//==================================================================================================================================
	/// <summary>
	/// Use the Hash Table key to query the value (cast it to a float) and return it.
    /// </summary>
	protected float GetApplianceParameterFloat(string key)
	{
		// Load as necessary.
		if(m_ApplianceParameters == null)
		{
			m_ApplianceParameters = GenericFunctions.LoadValues(APPLIANCE_PARAMETERS_KEY);
		}
		
		// A key that is not in the table gives null from the Hashtable.
		object temp = m_ApplianceParameters[key];							// Get the value represented by the key as an Object.

        // Convert.ToSingle turns null into 0 and throws on non-numeric text, so a missing
        // parameter becomes 0.
        float output = Convert.ToSingle(temp);                              // Convert the Object value into a float.
        return output;
    } // end GetApplianceParameterFloat().
	//==================================================================================================================================
	/// <summary>
	/// Retrieve values from a file and store them as variables and/or compute other
	/// variables that use them.
	/// </summary>
	protected override void InitializeApplianceParameters()
	{
		// Get the appliance parameters.
		base.InitializeApplianceParameters();
		
		//-------------------------------------------------------------------------------------
		// Retrieve/store appliance-type specific values.

		// This is the value to apply to the dessert's "completion level" for every second 
        // the oven button is pushed down (the appliance is also known as the "basic oven type")
		m_CompletionRatioIncrementStep = GetApplianceParameterFloat("BasicRatePerSecond");
		
		// This is the value to decrement the dessert's "completion level" for every second 
		// the oven button is pushed down (the oven decrements the completion level when the 
        // button is released).
		m_CompletionRatioDecrementStep = m_CompletionRatioIncrementStep * 2f;	
		
		// This is the starting point of the OK state (note that this is also the maximum 
		// value that the dessert can achieve as the fail state has a maximum value of 1).
		m_OkStateStartThreshold = GetApplianceParameterFloat("OkStart");
	
		// The point at which the state changes from "OK" to "FAIL".
		m_FailStateStartThreshold = GetApplianceParameterFloat("FailStart");
		
	} // end InitializeApplianceParameters().	
	//==================================================================================================================================
	/*
	 * Initializes the components of the cupcake maker that animates according to state 
	 * (currently only used in the newer versions).
	 */
	protected override void InitializeInteriorAnimation()
	{
		// Passing true includes inactive children, so muffins hidden in the hierarchy are found
		// too.
		m_Animations = m_MuffinObjects.GetComponentsInChildren<Animation>( true );
		
		// Take the first muffin container to be the reference for the whole animation.
		foreach(Animation animation in m_Animations)
		{	
			// Each muffin is activated, started on the rising clip and frozen at speed 0, so only
			// the time set in UpdateInteriorAnimation moves it.
			animation.gameObject.SetActive(true);
			animation.Play( OVEN_INSIDE_ANIMATION_NAME );
			animation[OVEN_INSIDE_ANIMATION_NAME].speed = 0f;
		}
	} // end InitializeInteriorAnimation().
	//==================================================================================================================================
	/// <summary>
	/// Update the animations when the state changes.
	/// </summary>
	protected override void UpdateInteriorAnimation()
	{
		// The OK threshold maps to the end of the clip; e.g. with OkStart 0.8 and completion 0.4
		// the ratio is 0.5, putting each muffin halfway through the rise.
		float normalizedCompletion = m_CompletionRatio / m_OkStateStartThreshold;		
	
		// Only a new high moves the animation; lower completion leaves the muffins at their
		// highest point.
		if(normalizedCompletion > m_TopRatio)
		{
			foreach(Animation animation in m_Animations)
			{
				m_TopRatio = normalizedCompletion;
				// Time is a fraction of the clip length, the same formula ResetAnimation uses.
				animation[OVEN_INSIDE_ANIMATION_NAME].time = animation[OVEN_INSIDE_ANIMATION_NAME].length * m_TopRatio;
			}
		}
	} // end UpdateInteriorAnimation().
	//==================================================================================================================================
	/// <summary>
	/// Plays the fail animation which consists of changing the muffin color and 
	/// starting the fan spinning (the fan only applicable in the the degrading version). 
	/// </summary>
	protected override void PlayFailAnimation()
	{
		// Call base method in case another class inherits.
		base.PlayFailAnimation();
		
		// Starts the blackening timer, which sets FAIL when it finishes.
		CreateBlackMuffin();
		
	} // end PlayFailAnimation().
	//==================================================================================================================================
	/// <summary>
	/// This function handles what to do when a state is set to true. For example if 
	/// the oven is off and the switch is pushed set the state to on.
	/// </summary>
	protected override void OnButtonDown()
	{
		base.OnButtonDown();
		
		// Smoke starts on every press; only Reset stops it.
		m_Smoke.Play();
		
		// The hint is hidden while the player holds the button.
		StopInactivity();
		
	} // end OnButtonDown().
	//==================================================================================================================================
	/*
	 * This function handles what to do when a state is set to false. For example if 
	 * the oven is on and the switch is released set the state to off.
	 * \pre The state is toggled to false.
	 */
	protected override void OnButtonReleased()
	{
		base.OnButtonReleased();
		
		// Releasing the button brings back the idle countdown and hint.
		StartInactivity();
	} // end OnButtonReleased().
	//==================================================================================================================================
	protected override void SuccessStateBehaviour()
	{
		// The hint is stopped before the base handles success.
		StopInactivity();
		base.SuccessStateBehaviour();
	} // end SuccessStateBehaviour().
	//==================================================================================================================================
	protected override void FailStateBehaviour()
	{
		// Starts blackening before the base fail behaviour; the timer later calls SetState(FAIL)
		// itself.
		CreateBlackMuffin();
		base.FailStateBehaviour();
	}
	//==================================================================================================================================
	void PlayInactivityVo()
	{
		// Only restarts the idle timer and hint.
		StartInactivity();
	}
	
	void StartInactivity()
	{
		m_InactivityTimer.Start();
		m_Hint.StartAnimation();
	}
	
	void StopInactivity()
	{
		m_InactivityTimer.Stop();
		m_Hint.StopAnimation();
	}
	
	void ResetAnimation()
	{
		foreach(Animation animation in m_Animations)
		{
			// Uses m_TopRatio as it stands, so after Reset zeroes it every clip sits at time 0.
			animation[OVEN_INSIDE_ANIMATION_NAME].time = animation[OVEN_INSIDE_ANIMATION_NAME].length * m_TopRatio;
		}
	}
	
	void CreateBlackMuffin()
	{
		// The hint is hidden while the muffins burn.
		StopInactivity();
		
		// Callbacks are assigned with = rather than +=, so repeated calls replace them instead of
		// stacking.
		m_BlackenMuffinTimer.m_OnUpdate = UpdateMuffinColor;
		m_BlackenMuffinTimer.m_OnDone = OnEndBlackenMuffinTimer;
		m_BlackenMuffinTimer.Start();
	}

    //==================================================================================================================================
	void ResetMuffinColor()
	{
		foreach(Transform child in m_MuffinObjects.transform)
		{
			// Only the first Renderer under each direct child is tinted.
			Renderer currentRenderer = child.gameObject.GetComponentInChildren<Renderer>();
			// Materials without a _BaseColor property are skipped; reading material gives each
			// renderer its own material instance.
			if(currentRenderer != null && currentRenderer.material.HasProperty("_BaseColor"))
			{
				currentRenderer.material.SetColor("_BaseColor", m_InitialTint);
			}
		}
		// Any color reset also brings back the idle hint.
		StartInactivity();
	}
	//==================================================================================================================================
	void UpdateMuffinColor()
	{
		foreach(Transform child in m_MuffinObjects.transform)
		{
			Renderer r = child.gameObject.GetComponentInChildren<Renderer>();
			if(r != null && r.material.HasProperty("_BaseColor"))
			{
				// Color times float scales all four channels, alpha included; at Ratio 0.25 each
				// channel is 75% of the initial tint, and at Ratio 1 the muffin is black.
				r.material.SetColor("_BaseColor", m_InitialTint
		        	* (1f - m_BlackenMuffinTimer.Ratio));
			}
		}
	} // end UpdateMuffinColor().
	//==================================================================================================================================
	void OnEndBlackenMuffinTimer()
	{
		// The end of blackening is what commits the FAIL state.
		SetState(eState.FAIL);
	}
	//==================================================================================================================================
	#endregion  Methods  (12)  [Inherited (3), Reset (1), Protected/Private Methods (7)]
	//-------------------------------------------------------------------------------------------------------------------------------------
} // end LunchboxOven class (22).
