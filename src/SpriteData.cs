/// <summary>
/// One sprite of an atlas.
/// </summary>
[System.Serializable]
public class SpriteData
{
	public string name;
}
