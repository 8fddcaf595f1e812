using UnityEngine;

/// <summary>
/// The scene setup of the food transfer step: where the food waits and where the lunch box stands (the position and
/// scale of their anchors), and the anchors of the food's way into the lunch box, the last of them the lunch box's.
/// </summary>
public class LunchBoxFoodTransferSceneSetup : SceneSetup
{
	#region Fields
	[SerializeField]
	private Transform m_FromAnchor;

	[SerializeField]
	private Transform m_ToAnchor;

	[SerializeField]
	private Transform[] m_CatmullRomToAnchors;
	#endregion

	#region Properties
	public Transform FromAnchor
	{
		get { return m_FromAnchor; }
	}

	public Transform ToAnchor
	{
		get { return m_ToAnchor; }
	}

	public Transform[] CatmullRomToAnchors
	{
		get { return m_CatmullRomToAnchors; }
	}
	#endregion
}
