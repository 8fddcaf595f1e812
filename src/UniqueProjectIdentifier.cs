/// <summary>
/// The identifier that marks this project's own variants of shared strings ("KEY_IDENTIFIER").
/// </summary>
public static class UniqueProjectIdentifier
{
	/// <summary>
	/// Empty when the project has no variants of its own.
	/// </summary>
	public static string GlobalIdentifier = string.Empty;
}
