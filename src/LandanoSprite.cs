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
	#endregion

	#region Properties
	public string SpriteName
	{
		get { return m_SpriteName; }
	}

	/// <summary>
	/// The colour of the sprite's material (white without a renderer).
	/// </summary>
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
	#endregion
}
