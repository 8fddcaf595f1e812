using TelraTia.AgeGates;

/// <summary>
/// A store button that buys a product.
/// </summary>
public class StoreBuyButton : UIButton
{
	/// <summary>
	/// The identifier of the product that the button buys.
	/// </summary>
	public string m_ProductId;

	/// <summary>
	/// How many answers the age gate takes.
	/// </summary>
	public int m_MaxAgeGateAttempts = 2;

	/// <summary>
	/// Whether the player must pass the age gate before buying.
	/// </summary>
	public bool IsAgeGateEnabled { get; set; }

	/// <summary>
	/// Asks the store to buy the product, once the age gate is passed when it is enabled.
	/// </summary>
	public override void OnButtonFire()
	{
		base.OnButtonFire();
		if (IsAgeGateEnabled)
		{
			AgeGateBuilder ageGateBuilder = new AgeGateBuilder { MaxAttempts = m_MaxAgeGateAttempts };
			ageGateBuilder.Succeeded += Buy;
			ageGateBuilder.ShowAgeGate();
		}
		else
		{
			Buy();
		}
	}

	private void Buy()
	{
		InAppStore.Instance.PurchaseProduct(m_ProductId);
	}
}
