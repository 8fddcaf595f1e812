using System.Security;

/// <summary>
/// A customisation step of the lunch box in which stickers are laid on an object: the bounding object, named by the
/// prefab of its recipe item, whose 2D outline holds the stickers.
/// &lt;Step type="DecoratingRecipeStep" nickName="LunchBoxSticker" boundingObject="LunchBoxManager" ...&gt;
/// </summary>
public class DecoratingRecipeStep : LunchBoxCustomizationRecipeStep
{
	#region Fields
	private const string ATTRIBUTE_BOUNDING_OBJECT = "boundingObject";

	private string m_BoundingObject;
	#endregion

	#region Constructor
	public DecoratingRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion

	#region Properties
	public string BoundingObject
	{
		get { return m_BoundingObject; }
	}
	#endregion

	#region Protected Methods
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		m_BoundingObject = child.Attribute(ATTRIBUTE_BOUNDING_OBJECT);
	}
	#endregion
}
