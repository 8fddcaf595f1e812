/*
 * Drives an assembling step. LoadStep looks up the dessert, collects its AssembleControllers whose
 * type matches the step, and observes them. The opening sequence places the dessert at the scene
 * anchor. Once display completes, the controllers are enabled and the hint runs. ASSEMBLING hides
 * the hint, and each ASSEMBLED is counted; when all have reported, the step sends its complete
 * event, disables the controllers and advances. Going back resets every controller, in the view left
 * and, once it has found them, in the view reopened; a destroyed view stops observing them.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class AssemblingStepView : AssemblingStepView<AssemblingRecipeStep>
{
}

///<summary>
///Recipe step view for the assembling recipe step.
///</summary>
public class AssemblingStepView<T> : RecipeStepView<T> where T : AssemblingRecipeStep
{
	public const string EVENT_ASSEMBLE_COMPLETE = "ASSEMBLE_COMPLETE";
	
	// Protected Properties //
	protected AssembleSceneSetup CustomSceneSetup
	{
		get { return SceneSetup as AssembleSceneSetup; }
	}

	// Editor Properties //
	public LineHintAnimation m_Hint = null;

	// Private Properties //
	protected Dessert m_Dessert = null;
	protected List<AssembleController> m_AssembleControllers = null;
	/// <summary>
	/// Counts ASSEMBLED notifications; the step completes when this equals the number of
	/// controllers.
	/// </summary>
	protected int m_AssembledCount = 0;
	
	//MonoBehaviour
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(m_AssembleControllers != null)
		{
			foreach(AssembleController controller in m_AssembleControllers)
			{
				controller.UnregisterObserver(this);
			}
		}
		m_Dessert = null;
	}
	
	//IRecipeStepView
	public override void LoadStep()
	{
		base.LoadStep();
		if(m_RecipeStep != null)
		{
			// The dessert comes from the RecipeManager's recipe desserts by the step's dessert
			// key; the "as" cast gives null if the entry is not a Dessert.
			m_Dessert = RecipeManager.Instance.DessertsInRecipe[m_RecipeStep.RecipeStepDessert(string.Empty)] as Dessert;
			
			m_AssembleControllers = GetAssembleControllers(m_Dessert);
			foreach(AssembleController controller in m_AssembleControllers)
			{
				// Registering makes each controller's ASSEMBLING and ASSEMBLED events reach
				// OnNotify below.
				controller.RegisterObserver(this);
			}
			
			// A view reopened from the next step resets the controllers that the step had assembled.
			if(m_Parameters.ValueEquals("STEP_NAVIGATION_KEY", "PREVIOUS_STEP"))
			{
				ResetAssembling();
			}
		}
	}
	
	///<summary>
	///Receives notification from AssembleController to coordinate to
	///the other AssembleController
	///</summary>
	public override void OnNotify( ISubject subject, object args )
	{
		base.OnNotify(subject, args);
		// Only events from AssembleControllers are handled here; everything else goes only to the
		// base.
		if(subject is AssembleController && args is AssembleController.eAssemblingEvent)
		{
			AssembleController.eAssemblingEvent assemblingEvent = (AssembleController.eAssemblingEvent)args;
			switch(assemblingEvent)
			{
				case AssembleController.eAssemblingEvent.ASSEMBLING:
					OnAssembleControllerAssembling();
					break;
				case AssembleController.eAssemblingEvent.ASSEMBLED:
					OnAssembleControllerAssembled();
					break;
			}
		}
	}
	
	protected override void OnPreviousStep()
	{
		base.OnPreviousStep();
		ResetAssembling();
	}
	
	protected override void StartOpeningSequence()
	{
		if(CustomSceneSetup != null)
		{
			Transform dessertAnchor = CustomSceneSetup.m_DessertAnchor;
			
			if(dessertAnchor != null)
			{
				// The dessert is registered at the anchor before the base opening sequence runs.
				RegisterRecipeItem(m_Dessert, dessertAnchor.position, dessertAnchor.localScale, true, true);
			}
		}
		
		base.StartOpeningSequence();
	}

	protected override void OnDisplayCompleted()
	{
		base.OnDisplayCompleted();
		SetAssembleControllersActive(true);
		SetHintActive(true);
	}
	
	///<summary>
	///Resets the dessert back to its original state.
	///</summary>
	protected virtual void ResetAssembling()
	{
		m_AssembledCount = 0;
		if(m_Dessert != null)
		{
			foreach(AssembleController controller in m_AssembleControllers)
			{
				controller.Reset();
			}
			SetAssembleControllersActive(true);
		}
	}
	
	protected virtual void OnApplicationPause(bool pause)
	{	
		if(pause)
		{
			// Cancels touches in progress so that a swipe or drag is not left half done across the
			// pause.
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
		}
	}

	protected virtual void OnAssembleControllerAssembled()
	{
		m_AssembledCount++;
		
		// For example, with three controllers, the third ASSEMBLED brings the count to 3, which
		// equals 3, so the step ends.
		if(m_AssembledCount == m_AssembleControllers.Count)
		{
			SendEvent(EVENT_ASSEMBLE_COMPLETE, null);
			SetAssembleControllersActive(false);
			OnNextStep();
		}
	}
	
	protected virtual void OnAssembleControllerAssembling()
	{
		SetHintActive(false);
	}

	protected virtual void SetAssembleControllersActive(bool enabled)
	{
		foreach(AssembleController controller in m_AssembleControllers)
		{
			controller.enabled = enabled;
		}
	}
	
	protected virtual void SetHintActive(bool enabled)
	{	
		if(m_Hint != null)
		{	
			if(enabled)
			{
				m_Hint.gameObject.SetActive(true);
				m_Hint.StartAnimation();
			}
			else
			{
				// The animation is stopped before the object is deactivated.
				m_Hint.StopAnimation();
				m_Hint.gameObject.SetActive(false);
			}
		}
	}
	
	protected virtual List<AssembleController> GetAssembleControllers(Dessert dessert)
	{
		// The search runs on m_Dessert and includes inactive children, because of the true
		// argument.
		AssembleController[] controllers = m_Dessert.GetComponentsInChildren<AssembleController>(true);
		List<AssembleController> assemblingControllers = new List<AssembleController>();
		
		foreach(AssembleController controller in controllers)
		{
			if(controller.AssemblingType == m_RecipeStep.AssemblingType)
			{
				assemblingControllers.Add(controller);
			}
		}
		
		return assemblingControllers;
	}
}
