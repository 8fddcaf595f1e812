namespace PELNELOR
{
	/// <summary>
	/// A recipe item that can be dipped into a bowl's content (see DippingController).
	/// </summary>
	public interface IDippable
	{
		/// <summary>
		/// Whether the item has been dipped and carries the content's coat.
		/// </summary>
		bool IsDipped();
	}
}
