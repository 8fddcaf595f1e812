using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of sprites that a sprite atlas holds.
/// </summary>
public class LandanoSpriteAtlasData : ScriptableObject
{
	public List<SpriteData> SpriteDataList = new List<SpriteData>();
}
