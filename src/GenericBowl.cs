using UnityEngine;

/// <summary>
/// A bowl of the recipe: the recipe manager keeps the bowls that register with it as its BOWL items. It shows what it
/// holds through its content controller.
/// </summary>
public class GenericBowl : RecipeItem
{
	#region Fields
	[SerializeField]
	protected BowlContentController m_BowlContentController;
	#endregion

	#region Properties
	public BowlContentController BowlContentController
	{
		get { return m_BowlContentController; }
	}
	#endregion
}
