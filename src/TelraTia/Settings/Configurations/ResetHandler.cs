using System;

namespace TelraTia.Settings.Configurations
{
	/// <summary>
	/// The game's reset, as the settings screen runs it.
	/// </summary>
	public class ResetHandler
	{
		#region Fields
		private Action m_Reset;
		#endregion

		#region Constructor
		public ResetHandler(Action reset)
		{
			m_Reset = reset;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Runs the reset.
		/// </summary>
		public void Reset()
		{
			m_Reset();
		}
		#endregion
	}
}
