using UnityEngine;

/// <summary>
/// The scene of an appliance selection step: where the chosen appliance stands (position and scale) when it is kept.
/// </summary>
public class ApplianceSelectionSceneSetup : SceneSetup
{
	#region Fields
	[SerializeField]
	protected Transform m_ApplianceAnchor;
	#endregion

	#region Properties
	public Transform ApplianceAnchor
	{
		get { return m_ApplianceAnchor; }
	}
	#endregion
}
