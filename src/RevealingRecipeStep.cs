using System.Globalization;
using System.Security;

/// <summary>
/// A step in which the player rubs an item's canvases to reveal them: the step is done once the share of them
/// revealed reaches its threshold (attribute revealThreshold, from 0 to 1; all of them when it is not given).
/// </summary>
public class RevealingRecipeStep : RecipeStep
{
	#region Fields
	public const string REVEAL_THRESHOLD_ATTRIBUTE_KEY = "revealThreshold";

	protected float m_RevealThreshold = 1.0f;
	#endregion

	#region Constructor
	public RevealingRecipeStep(SecurityElement child) : base(child)
	{
	}
	#endregion

	#region Properties
	public float RevealThreshold
	{
		get { return m_RevealThreshold; }
	}
	#endregion

	#region Protected Methods
	protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);

		if (child.Attribute(REVEAL_THRESHOLD_ATTRIBUTE_KEY) != null)
		{
			m_RevealThreshold = float.Parse(child.Attribute(REVEAL_THRESHOLD_ATTRIBUTE_KEY), CultureInfo.InvariantCulture);
		}
	}
	#endregion
}
