/*
 * Shows an appliance button that can be locked behind the store pack
 * PackDefinitionData.UnlockAllKitchenTools. Init refreshes any ApplianceLockableItem on the same
 * GameObject and moves m_Animation for appliance types listed in the position table. A click on
 * the lock opens the store popup for that pack, and the unlock check asks InAppStore about that
 * same pack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplianceLockableButton : ApplianceButtonEnhanced
{
	#region CONSTANTS
	//Positions
	private const string KNIFE = "FineKnife";
	
	/// <summary>
	/// Local positions for m_Animation, keyed by appliance type; types with no entry keep their
	/// current position.
	/// </summary>
	private static readonly Dictionary<string, Vector3> CONTAINER_POSITIONS = new Dictionary<string, Vector3>()
	{
		{KNIFE, new Vector3(50, -30, -1)	}
	};
	#endregion
	
	#region PUBLIC_METHODS

	///
	/// Initialize the appliance button
	///
	public override void Init(string applianceType)
	{
		// The base initialisation runs only while the current view is an ApplianceMenu; in other
		// views only the lock refresh and repositioning happen.
		if(FlowManager.Instance.CurrentView as ApplianceMenu != null)
		{
			base.Init(applianceType);
		}
		
		ApplianceLockableItem lockableBtn = gameObject.GetComponent<ApplianceLockableItem>();
		
		if( lockableBtn != null)
		{
			lockableBtn.UpdateApplianceInformation();
		}
		
		if( m_Animation != null && CONTAINER_POSITIONS.ContainsKey(applianceType) &&
			CONTAINER_POSITIONS.ContainsKey(applianceType))
		{
			m_Animation.transform.localPosition = CONTAINER_POSITIONS[applianceType];
		}
	}
	#endregion

	#region PRIVATE_METHODS

	///
	/// Navigates to the In-App's Store PopUp
	///
	override protected void OnLockButtonClicked()
	{
		Dictionary<string, object> bundle = new Dictionary<string, object>();
      	bundle.Add("Product", PackDefinitionData.UnlockAllKitchenTools.ToString());
		
		// The store popup reads the pack id from the "Product" bundle entry, and it loads
		// additively so the current scene stays loaded.
		FlowManager.Instance.TriggerAction("GO_TO_STORE_POPUP", bundle, null, LoadSceneMode.Additive);
	}
	
	///
	/// Checks if the appliance has been unlocked
	///
	override protected bool IsApplianceUnlocked()
	{
		// The result does not depend on the appliance type, so one purchase unlocks every button
		// of this class.
		if (InAppStore.Instance.IsProductUnlocked(PackDefinitionData.UnlockAllKitchenTools.ToString()))
		{
			return true;
		}
		
		return false;
	}
	#endregion
}
