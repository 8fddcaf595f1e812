using UnityEngine;

/// <summary>
/// Where a revealing step puts its items: the item whose canvases are revealed, and the tool that reveals them.
/// </summary>
public class RevealingSceneSetup : SceneSetup
{
	public Transform m_ItemAnchor;
	public Transform m_ToolAnchor;
}
