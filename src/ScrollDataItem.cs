using UnityEngine;

/// <summary>
/// One item of a scroll list: the ID of what it stands for, the object it shows, and the sound of a tap on it.
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The ID of what the item stands for (a recipe, an ingredient, a sticker ...).
	/// </summary>
	public string m_ItemId = string.Empty;

	/// <summary>
	/// The object that the item shows in the list.
	/// </summary>
	public GameObject m_ToBeDisplayed;

	/// <summary>
	/// The sound of a tap on the item, if any.
	/// </summary>
	public AudioClip m_SFXTap;
	#endregion
}
