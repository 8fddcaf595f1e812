/// <summary>
/// An object of a recipe (bowl, dessert, appliance tool, ingredient ...) that the recipe manager keeps from step to
/// step under the ID of its recipe component.
/// </summary>
public class RecipeItem : SubjectObserver
{
	#region Fields
	private string m_ItemID = string.Empty;
	private string m_CopyFromID = string.Empty;
	#endregion

	#region Properties
	public string ItemID
	{
		get { return m_ItemID; }
		set { m_ItemID = value; }
	}

	/// <summary>
	/// The ID of the component this item copies, if any.
	/// </summary>
	public string CopyFromID
	{
		get { return m_CopyFromID; }
		set { m_CopyFromID = value; }
	}
	#endregion
}
