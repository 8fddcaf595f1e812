using System.Collections;

namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// JSON text of the decoded types.
	/// </summary>
	public static class JsonExtensions
	{
		#region Public Methods
		/// <summary>
		/// The table as a JSON object.
		/// </summary>
		public static string toJson(this Hashtable table, bool prettyPrint)
		{
			return LandanoJson.jsonEncode(table, prettyPrint, false);
		}
		#endregion
	}
}
