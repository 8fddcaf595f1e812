/*
 * Runs a baking step. When an oven is chosen, InitAppliance swaps out any previous oven, loads and
 * fits the dessert into the oven once, observes the oven and starts heating. The oven reports
 * results to OnNotify: true leads to the next step, and false starts a one-second timer. Update
 * counts that timer down outside pause and then plays a flash whose callback, Reset, reinitialises
 * the oven with the same dessert and allows another failure. Oven state and tap events are
 * forwarded as step events.
 */
using UnityEngine;

public class BakeStepView : BakeStepView<BakeRecipeStep>
{
}

///<summary>
///A step in a recipe for baking
///In this step , user will select an oven and receive notification that the step has been completed.
///</summary>
public class BakeStepView<T> : RecipeStepView<T> where T : BakeRecipeStep
{
	// Constants //
	public const string EVENT_OVEN_FAIL = "OVEN_FAIL";
	public const string EVENT_OVEN_HEATING = "OVEN_HEATING";
	public const string EVENT_OVEN_IMMEDIATE_FAIL = "OVEN_IMMEDIATE_FAIL";
	public const string EVENT_OVEN_IMMEDIATE_SUCCESS = "OVEN_IMMEDIATE_SUCCESS";
	public const string EVENT_OVEN_SUCCESS = "OVEN_SUCCESS";
	public const string EVENT_OVEN_TAP = "OVEN_TAP";
	
	/// <summary>
	/// The delay is in seconds and is counted down in Update.
	/// </summary>
	protected const float WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON = 1.0f;
	/// <summary>
	/// The dessert is shrunk to fit within 90% of the oven's dessert space.
	/// </summary>
	protected const float DESSERT_RESCALING_THRESHOLD = 0.9f;
	
	/// <summary>
	/// This tag picks the component id of the dessert to bake.
	/// </summary>
	protected const string ITEM_TAG = "TargetItem";
	
	// Private Variables //
	protected RecipeItem m_Dessert;
	protected float m_ResetTimer;
	/// <summary>
	/// Ensures one reset per failure; Reset clears it.
	/// </summary>
	private bool m_FailEventSent;
	
	// Editor Properties //
	public Oven m_SelectedAppliance;
	public BakingFlash m_FlashAnimation;
	
	public Oven SelectedOven
	{
		get
		{
			return m_SelectedAppliance;
		}
	}
	
	#region Life Cycle
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Dessert = null;
		
		if(m_SelectedAppliance != null)
		{
			m_SelectedAppliance.UnregisterObserver(this);
		}
		m_SelectedAppliance = null;
	}
	
	protected override void Update()
	{
		base.Update();
		// The reset timer stands still while the game is paused.
		if(PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		// For example, a failure sets the timer to 1.0; at 60 fps it reaches zero after about 60
		// frames, calls StartReset once and then stays at or below zero.
		if(m_ResetTimer > 0.0f)
		{
			m_ResetTimer -= Time.deltaTime;
			if(m_ResetTimer <= 0.0f)
			{
				StartReset();
			}
		}
	}
	
	#endregion

	#region IPassiveTouchableObjectObserver

	///<summary>
	///Handles the notifications sent by the selected oven.
	///</summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Only the oven currently selected is listened to.
		if(subject == m_SelectedAppliance)
		{
			// A boolean payload is the final result: true advances the step, and false starts the
			// reset timer.
			if(args is bool)
			{
				if((bool) args)
				{
					OnSuccess();
				}
				else
				{
					OnFail();
				}
			}
			else if(args is PushButtonApplianceTool.eState)
			{
				PushButtonApplianceTool.eState state = (PushButtonApplianceTool.eState) args;
				switch(state)
				{
					case PushButtonApplianceTool.eState.SUCCESS :
						// Both end states hide the selection button before the outcome is
						// broadcast.
						HideApplianceSelectionButton();
						SendEvent(EVENT_OVEN_SUCCESS, null);
						break;

					case PushButtonApplianceTool.eState.FAIL :
						HideApplianceSelectionButton();
						SendEvent(EVENT_OVEN_FAIL, null);
						break;
				}
			}
			else if(args is PushButtonApplianceTool.eActionEvent)
			{
				PushButtonApplianceTool.eActionEvent actionEvent = (PushButtonApplianceTool.eActionEvent) args;
				switch(actionEvent)
				{
					case PushButtonApplianceTool.eActionEvent.TAP :
						// The tap event carries the oven as its payload.
						SendEvent(EVENT_OVEN_TAP, m_SelectedAppliance);
						break;
				}
			}
		}
	}
	#endregion
	
	//ApplianceSelectionStep
	protected override void InitAppliance(ApplianceTool appliance)
	{
		// Appliances that are not ovens skip straight to the base handling.
		if(appliance != null && appliance is Oven)
		{			
			if(m_Dessert != null)
			{
				// The dessert is moved under this view before the old oven is destroyed; Destroy
				// also removes children, so otherwise the dessert would go with the oven.
				m_Dessert.transform.parent = transform;
			}	
			
			if(m_SelectedAppliance != null)
			{
				m_SelectedAppliance.UnregisterObserver(this);
				GameObject.Destroy(m_SelectedAppliance.gameObject);
			}
			
			m_SelectedAppliance = appliance as Oven;
			
			if(m_SelectedAppliance != null)
			{
				m_SelectedAppliance.RegisterObserver(this);
				m_SelectedAppliance.transform.parent = transform;
				
				// The dessert is loaded only for the first oven; later ovens reuse it.
				if(m_Dessert == null)
				{
					LoadDessert();
				}
				
				m_SelectedAppliance.Init(m_Dessert);
				
				SendEvent(EVENT_OVEN_HEATING, null);
			}
			
			InitializeApplianceToolSelectionButton(appliance);	
		}
		
		base.InitAppliance(appliance);
		
		OnItemDisplayStarted();
	}
	
	//ApplianceSelectionStep
	protected override void ReplaceAppliance(ApplianceTool appliance)
	{
		base.ReplaceAppliance(appliance);
		InitAppliance(appliance);
	}
	
	protected override void OnHideCompleted()
	{
		base.OnHideCompleted();
		m_Dessert.transform.parent = RecipeManager.Instance.transform;
	}
	
	///<summary>
	///Loads the dessert in the scene and get a reference to it.
	///</summary>	
	protected virtual void LoadDessert()
	{
		string id = m_RecipeStep.RetrieveComponentIDByTag(ITEM_TAG);
		m_Dessert = RecipeManager.Instance.GetRecipeItem(id);

		if(m_Dessert != null)
		{
			BakingTouchableObject[] passiveTouchableObjects = m_Dessert.gameObject.GetComponentsInChildren<BakingTouchableObject>(true);
			foreach(BakingTouchableObject passiveTouchableObject in passiveTouchableObjects)
			{
				// Turns off every touchable part of the dessert so that it cannot be dragged while
				// in the oven.
				passiveTouchableObject.IsActive = false;
			}

			m_Dessert.gameObject.SetActive(true);
			// The dessert is parented to the oven's anchor with a zeroed local transform before it
			// is fitted.
			m_Dessert.transform.parent = m_SelectedAppliance.DessertAnchor;
			m_Dessert.transform.localPosition = Vector3.zero;
			m_Dessert.transform.localEulerAngles = Vector3.zero;
			m_Dessert.transform.localScale = Vector3.one;
			
			RescaleDessert();
			RegisterRecipeItem(m_Dessert, m_SelectedAppliance.DessertAnchor.position, m_Dessert.transform.localScale, true, false);
		}
	}
	
	protected virtual void RescaleDessert()
	{
		Transform draggingZone = m_Dessert.transform.Find("DraggingZone");
		if(draggingZone != null)
		{
			float scale = 0.0f;
			// Each axis is checked against 90% of the dessert space, and the smaller factor wins;
			// a scale of 0 means the dessert already fits. For example, a zone 10 wide in a space
			// 8 wide gives 7.2 / 10 = 0.72, and if the height fits, 0.72 is used.
			if(draggingZone.GetComponent<Collider>().bounds.size.x > m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD)
			{
				scale = m_SelectedAppliance.DessertSpace.bounds.size.x * DESSERT_RESCALING_THRESHOLD/draggingZone.GetComponent<Collider>().bounds.size.x;
			}
			
			if(draggingZone.GetComponent<Collider>().bounds.size.y > m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD)
			{
				float verticalScale = m_SelectedAppliance.DessertSpace.bounds.size.y * DESSERT_RESCALING_THRESHOLD/draggingZone.GetComponent<Collider>().bounds.size.y;
				if(verticalScale < scale || scale == 0.0f)
				{
					scale = verticalScale;
				}					
			}
			
			if(scale != 0.0f)
			{
				m_Dessert.transform.localScale = m_Dessert.transform.localScale * scale;
				
				// After scaling, the dessert is moved vertically by the gap between the bottoms of
				// the zone and the space, so that the bottoms line up.
				float verticalOffset = draggingZone.GetComponent<Collider>().bounds.min.y - m_SelectedAppliance.DessertSpace.bounds.min.y;
				m_Dessert.transform.localPosition = new Vector3(m_Dessert.transform.localPosition.x, m_Dessert.transform.localPosition.y - verticalOffset, m_Dessert.transform.localPosition.z);
			}
		}
	}
	
	protected override void Reset()
	{
		base.Reset();
		
		if(m_SelectedAppliance != null)
		{
			// The oven is reset and then given the same dessert again.
			m_SelectedAppliance.Reset();
			m_SelectedAppliance.Init(m_Dessert);
		}
		ShowApplianceSelectionButton();		
		m_FailEventSent = false;
	}
	
	///<summary>
	///Resets the sequence after a failure so the player can do it again.
	///</summary>
	protected virtual void StartReset()
	{
		if(m_FlashAnimation != null)
		{
			// The flash calls Reset as its callback, so the reset happens when the flash finishes.
			m_FlashAnimation.Play(Reset, null);
		}
	}
	protected virtual void OnFail()
	{
		// Further failures before the reset do not restart the timer.
		if(!m_FailEventSent)
		{
			m_ResetTimer = WAIT_TIME_BEFORE_SHOWING_RESET_BUTTON;
			m_FailEventSent = true;
		}
	}
		
	protected virtual void OnSuccess()
	{
		OnNextStep();
	}	
}
