using UnityEngine;

/// <summary>
/// An ingredient that shows in a bowl as an object of its own (a vegetable in the soup, a layer of a cupcake), one for
/// each unit of it; the bowl's content controller loads and places it. It is hidden by the share of it left showing
/// (the alpha of its sprites).
/// </summary>
public class SpecialIngredient : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// Whether it goes along when the bowl's content is poured into another bowl.
	/// </summary>
	[SerializeField]
	protected bool m_CanTransferBowls = true;
	#endregion

	#region Properties
	public bool CanTransferBowls
	{
		get { return m_CanTransferBowls; }
	}
	#endregion

	#region Public Methods
	public virtual void Show()
	{
		gameObject.SetActive(true);
		SetAlpha(1f);
	}

	/// <summary>
	/// Leaves the share ratio of it showing: gone at 0.
	/// </summary>
	public virtual void Hide(float ratio = 0f)
	{
		SetAlpha(Mathf.Clamp01(ratio));
	}
	#endregion

	#region Protected Methods
	protected void SetAlpha(float alpha)
	{
		foreach (LandanoSprite sprite in GetComponentsInChildren<LandanoSprite>(true))
		{
			Color color = sprite.color;
			sprite.color = new Color(color.r, color.g, color.b, alpha);
		}
	}
	#endregion
}
