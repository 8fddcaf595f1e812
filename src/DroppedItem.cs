using UnityEngine;

/// <summary>
/// An item that the player has dropped on the stage from a tray (a sticker): the ID of the tray's item it was made
/// from.
/// </summary>
public class DroppedItem : MonoBehaviour
{
	#region Fields
	public string m_ItemId = string.Empty;
	#endregion
}
