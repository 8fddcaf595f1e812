using UnityEngine;

/// <summary>
/// Shows the localised string of a key in the object's text mesh.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	#region Fields
	public string m_LocalizedKey;
	#endregion

	#region MonoBehaviour Messages
	private void Start()
	{
		RefreshText();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Writes the key's string in the current language.
	/// </summary>
	public void RefreshText()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null)
		{
			textMesh.text = LocalizationManager.Instance.GetLocalizedString(m_LocalizedKey);
		}
	}
	#endregion
}
