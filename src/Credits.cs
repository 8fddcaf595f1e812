/// <summary>
/// The credits screen's entry kinds.
/// </summary>
public class Credits
{
	/// <summary>
	/// How a credits entry is shown.
	/// </summary>
	public enum TextType
	{
		Text,
		Image
	}
}
