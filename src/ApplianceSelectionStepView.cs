/*
 * Handles the appliance chosen in a selection step. A persistent appliance is registered with the
 * RecipeManager as a tool under its ItemID, moved and scaled to the scene's anchor, and optionally
 * hidden; any other appliance is destroyed. The base handling then runs, and the step finishes as
 * soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplianceSelectionStepView : ApplianceSelectionStepView<ApplianceSelectionRecipeStep>
{
}

public class ApplianceSelectionStepView<T> : RecipeStepView<T> where T : ApplianceSelectionRecipeStep
{
	protected ApplianceSelectionSceneSetup CustomSceneSetup
	{
		get { return SceneSetup as ApplianceSelectionSceneSetup; }
	}
	
	protected override void InitAppliance(ApplianceTool appliance)
	{
		if(appliance != null)
		{
			if(m_RecipeStep.AddAsPersistentObject)
			{
				RecipeManager.Instance.AddTool(appliance.ItemID, appliance);
				
				if(CustomSceneSetup.ApplianceAnchor != null)
				{
					appliance.transform.position = CustomSceneSetup.ApplianceAnchor.position;
					appliance.transform.localScale = CustomSceneSetup.ApplianceAnchor.localScale;
				}
				
				if(m_RecipeStep.HideApplianceAfterSelection)
				{
					appliance.gameObject.SetActive(false);
				}
			}
			else
			{
				// Unity defers Destroy to the end of the frame, so the base call below still
				// receives a live object.
				GameObject.Destroy(appliance.gameObject);
			}
		}
		
		base.InitAppliance(appliance);
	}
	
	protected override void OnStepStarted ()
	{
		base.OnStepStarted ();
		OnStepFinish ();
	}
}
