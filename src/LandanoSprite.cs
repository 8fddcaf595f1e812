using UnityEngine;

/// <summary>
/// The framework's sprite: it shows a named sprite of its atlas, in a colour, through the object's Renderer. The
/// art is a blank placeholder; the sprite's name and colour are kept.
/// </summary>
public class LandanoSprite : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected string m_SpriteName = string.Empty;

	/// <summary>
	/// The atlas of the sprites the sprite can show.
	/// </summary>
	public LandanoSpriteAtlasData AtlasData;
	#endregion

	#region Properties
	public string SpriteName
	{
		get { return m_SpriteName; }
	}

	/// <summary>
	/// The colour of the sprite's material (white without a renderer).
	/// </summary>
	/// <summary>
	/// The index in the atlas of the sprite shown; setting it shows that sprite.
	/// </summary>
	public int SpriteId
	{
		get { return GetSpriteIdFromName(m_SpriteName); }
		set
		{
			if (AtlasData != null && value >= 0 && value < AtlasData.SpriteDataList.Count)
			{
				SwitchSprite(AtlasData.SpriteDataList[value].name);
			}
		}
	}

	public Color color
	{
		get
		{
			Renderer spriteRenderer = GetComponent<Renderer>();
			return spriteRenderer != null ? spriteRenderer.material.color : Color.white;
		}
		set
		{
			Renderer spriteRenderer = GetComponent<Renderer>();
			if (spriteRenderer != null)
			{
				spriteRenderer.material.color = value;
			}
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the sprite of that name.
	/// </summary>
	public virtual void SwitchSprite(string spriteName)
	{
		m_SpriteName = spriteName;
	}

	/// <summary>
	/// The index in the atlas of the sprite of the name, or -1.
	/// </summary>
	public int GetSpriteIdFromName(string spriteName)
	{
		return AtlasData != null ? AtlasData.SpriteDataList.FindIndex(sprite => sprite.name == spriteName) : -1;
	}
	#endregion
}
