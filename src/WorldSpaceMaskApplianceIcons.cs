using UnityEngine;

/// <summary>
/// The world-space mask of an appliance icon: the mask's size is its texture's own size.
/// </summary>
public class WorldSpaceMaskApplianceIcons : WorldSpaceMask
{
	#region Public Methods
	public void SetMask(Transform maskAnchor, Texture2D maskTexture)
	{
		SetMask(maskAnchor, maskTexture, maskTexture != null ? new Vector2(maskTexture.width, maskTexture.height) : Vector2.zero);
	}
	#endregion
}
