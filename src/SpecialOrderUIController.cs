/*
 * Lazily creates a singleton controller parented under RecipeManager, which owns one
 * SpecialOrderUI loaded from the "SpecialOrders" asset path on first access.
 * UnloadSpecialOrderPanel destroys that UI, and the next access loads a fresh one.
 */
using UnityEngine;

public class SpecialOrderUIController : MonoBehaviour
{
	#region CONSTANTS
	private const string SPECIAL_ORDER_UI_PREFAB_PATH = "SpecialOrders";
	#endregion
	
	#region PROPERTIES
	public static SpecialOrderUIController Instance
	{
		get
		{
			// Creates a new GameObject carrying this component when no instance exists yet, so
			// RecipeManager.Instance must be available at that point.
			if(m_Instance == null)
			{
				m_Instance = new GameObject("SpecialOrderUIController", typeof(SpecialOrderUIController)).GetComponent<SpecialOrderUIController>();
				m_Instance.transform.parent = RecipeManager.Instance.transform;
			}
			
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Lets callers check for the singleton without making the Instance getter create one.
	/// </summary>
	public static bool IsInstanceNull
	{
		get {return m_Instance == null;}
	}
	
	///
	/// Returns null if the UI is not set on the current scene
	///
	public SpecialOrderUI SpecialOrderUI
	{
		get 
		{
			if(m_SpecialOrderUI == null)
			{
				// Loads only when nothing is cached; a failed load returns null and is retried on
				// the next access.
				m_SpecialOrderUI = RecipeAssetsLoader.LoadAssetItem<SpecialOrderUI>("SpecialOrderUI", SPECIAL_ORDER_UI_PREFAB_PATH);
			}
			
			if(m_SpecialOrderUI != null)
			{
				// Reparents under this controller on every access, not only after loading.
				m_SpecialOrderUI.transform.parent = transform;
			}
			
			
			return m_SpecialOrderUI;
		}
	}
	
	protected SpecialOrderUI m_SpecialOrderUI;
	private static SpecialOrderUIController m_Instance = null;
	#endregion
	
	#region VARIABLES
	#endregion
	
	#region MONOBEHAVIOUR
	
	#endregion
	
	#region PUBLIC_METHODS
	public virtual void UnloadSpecialOrderPanel()
	{
		if( m_SpecialOrderUI != null )
		{
			Destroy(m_SpecialOrderUI.gameObject);
			// Clearing the reference makes the next SpecialOrderUI access load a new instance.
			m_SpecialOrderUI = null;
		}
	}
	#endregion
	
	#region PRIVATE_METHODS
	
	#endregion
}
