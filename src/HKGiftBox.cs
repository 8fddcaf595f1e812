using UnityEngine;

/// <summary>
/// Holds the sprites of a gift box that get coloured.
/// </summary>
public class HKGiftBox : MonoBehaviour
{
    public LandanoSprite m_BowAnchor;
    public LandanoSprite m_BoxAnchor;
    public LandanoSprite m_Line1;
    public LandanoSprite m_Line2;
}
