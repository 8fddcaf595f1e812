namespace TelraTia.AgeGates
{
	/// <summary>
	/// The age gate: a question that only an adult can answer, asked before the player leaves for the store or the web.
	/// </summary>
	public class AgeGate
	{
		/// <summary>
		/// How the player left the gate; the gate hands it on under RESULT when it closes.
		/// </summary>
		public enum eResult
		{
			SUCCESS,
			FAILED
		}
	}
}
