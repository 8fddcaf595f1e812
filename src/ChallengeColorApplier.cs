using UnityEngine;

/// <summary>
/// Colours a greyscale special order icon: its sprites take the base colour of one of the game's colours.
/// </summary>
public class ChallengeColorApplier : MonoBehaviour
{
	#region Public Methods
	/// <summary>
	/// Gives the sprites the base colour of the game colour of the name; an unknown name leaves them as they are.
	/// </summary>
	public void OverrideApplyColor(string colorName)
	{
		ColorPalette palette;
		if (colorName != null && GameConstants.GAME_COLORS.TryGetValue(colorName, out palette))
		{
			foreach (LandanoSprite sprite in GetComponentsInChildren<LandanoSprite>())
			{
				sprite.color = palette.m_ColourBase;
			}
		}
	}
	#endregion
}
