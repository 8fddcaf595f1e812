using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Offers the paid kitchen tools to a player who uses a free one: the store popup of the kitchen tools pack.
/// </summary>
public class ApplianceUpsellController
{
	#region Fields
	private const string STORE_POPUP_ACTION = "GO_TO_STORE_POPUP";
	private const string PRODUCT_KEY = "Product";

	private static ApplianceUpsellController m_Instance;
	#endregion

	#region Properties
	public static ApplianceUpsellController Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ApplianceUpsellController();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	public void Upsell()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(PRODUCT_KEY, PackDefinitionData.UnlockAllKitchenTools.ToString());
		FlowManager.Instance.TriggerAction(STORE_POPUP_ACTION, parameters, null, LoadSceneMode.Additive);
	}
	#endregion
}
