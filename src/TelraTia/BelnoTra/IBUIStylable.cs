namespace TelraTia.BelnoTra
{
	/// <summary>
	/// A UI element whose look comes from a style.
	/// </summary>
	public interface IBUIStylable
	{
	}

	/// <summary>
	/// A UI element that takes a style of type T.
	/// </summary>
	public interface IBUIStylable<T> where T : class
	{
		T Style { set; }
	}
}
