/// <summary>
/// A store button that buys a product.
/// </summary>
public class StoreBuyButton : UIButton
{
	/// <summary>
	/// Whether the player must pass the age gate before buying.
	/// </summary>
	public bool IsAgeGateEnabled { get; set; }
}
