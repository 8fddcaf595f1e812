namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// The JSON coder under the name that the save code calls; the work is LandanoJson's.
	/// </summary>
	public class SolnoLin : LandanoJson
	{
	}
}
