using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of sprites that a sprite atlas holds: a component on the atlas's data object.
/// </summary>
public class LandanoSpriteAtlasData : MonoBehaviour
{
	public List<SpriteData> SpriteDataList = new List<SpriteData>();
}
