using System.Security;

/// <summary>
/// A step that puts items of its tray on anchors of its dessert (RecipeItemAnchor), one item an anchor: the dessert's
/// anchors whose type is the step's anchorType attribute (those of no type when the step gives none), e.g.
/// &lt;Step type="BreadAddToAnchorRecipeStep" anchorType="Filling" ...&gt;.
/// </summary>
public class AddToAnchorsRecipeStep : RecipeStep
{
	#region Fields
	protected const string ANCHOR_TYPE_TAG = "anchorType";

	private string m_AnchorType = string.Empty;
	#endregion

	#region Constructor
	public AddToAnchorsRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion

	#region Properties
	public string AnchorType
	{
		get { return m_AnchorType; }
	}

	/// <summary>
	/// The item put on an anchor last.
	/// </summary>
	public string SelectedItem { get; set; }
	#endregion

	#region Protected Methods
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);

		if (child.Attribute(ANCHOR_TYPE_TAG) != null)
		{
			m_AnchorType = child.Attribute(ANCHOR_TYPE_TAG);
		}
	}
	#endregion
}
