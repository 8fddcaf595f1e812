using TelraTia.Settings.Configurations;
using UnityEngine;

namespace TelraTia.Settings.Views
{
	/// <summary>
	/// The settings screen, root of the SETTINGS scene: its reset button runs the configured reset.
	/// </summary>
	public class SettingsView : View
	{
		#region Fields
		[SerializeField]
		private UIButton m_ResetButton;
		#endregion

		#region IObserver
		public override void OnNotify(ISubject subject, object args)
		{
			base.OnNotify(subject, args);
			if (m_ResetButton.IsFired(subject, args))
			{
				SettingsConfiguration.ResetHandler.Reset();
			}
		}
		#endregion
	}
}
