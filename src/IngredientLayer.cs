using UnityEngine;

/// <summary>
/// A special ingredient that is a layer of a stack (the IngredientLayerController piles them up by their box
/// colliders): it plays its drop animation once laid, and has its content emptied when it passes the top of the stack.
/// </summary>
public class IngredientLayer : SpecialIngredient
{
	#region Fields
	/// <summary>
	/// What the layer shows of the ingredient.
	/// </summary>
	[SerializeField]
	protected GameObject m_Content;
	[SerializeField]
	protected Animation m_DropAnimation;
	[SerializeField]
	protected string m_DropAnimationName = string.Empty;
	#endregion

	#region Public Methods
	/// <summary>
	/// Called once the layer is laid on the stack.
	/// </summary>
	public virtual void OnDropped()
	{
		if (m_DropAnimation != null)
		{
			m_DropAnimation.Play(m_DropAnimationName);
		}
	}

	public virtual void RemoveContent()
	{
		if (m_Content != null)
		{
			m_Content.SetActive(false);
		}
	}
	#endregion
}
