using PELNELOR;
using UnityEngine;

/// <summary>
/// A dish that a recipe makes (a cupcake, a sandwich ...): a recipe item that the recipe manager keeps among the
/// recipe's desserts, and that the steps move through states of its own (UpdateState). It can be dipped into a bowl:
/// it then carries a coat of the bowl's content, shown by its coating renderer in the content's colour.
/// </summary>
public class Dessert : RecipeItem, IDippable
{
	#region Fields
	/// <summary>
	/// The coat that a dip lays on the dessert; disabled until it is dipped.
	/// </summary>
	public Renderer m_Coating;

	private bool m_IsDipped;
	#endregion

	#region Public Methods
	public bool IsDipped()
	{
		return m_IsDipped;
	}

	/// <summary>
	/// Coats the dessert with the content of the bowl it was dipped into.
	/// </summary>
	public void Dip(Bowl bowl)
	{
		m_IsDipped = true;
		ShowCoating(true);
		if (m_Coating != null)
		{
			m_Coating.material.color = bowl.GetContentTint();
		}
	}

	/// <summary>
	/// Takes the coat off.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		m_IsDipped = false;
		ShowCoating(false);
	}
	#endregion

	#region Private Methods
	private void ShowCoating(bool show)
	{
		if (m_Coating != null)
		{
			m_Coating.enabled = show;
		}
	}
	#endregion
}
