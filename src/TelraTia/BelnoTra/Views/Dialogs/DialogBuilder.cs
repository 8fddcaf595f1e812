using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.BelnoTra.Views.Dialogs
{
	/// <summary>
	/// Describes a dialog and shows it: the dialog prompt view opens above the current view with the texts.
	/// </summary>
	public class DialogBuilder
	{
		#region Fields
		public const string SHOW_DIALOG_ACTION = "GO_TO_DIALOG_PROMPT";
		public const string TITLE_PARAMETER = "TITLE";
		public const string MESSAGE_PARAMETER = "MESSAGE";
		public const string CONFIRM_BUTTON_PARAMETER = "CONFIRM_BUTTON";
		public const string IS_LOCALIZED_PARAMETER = "IS_LOCALIZED";
		#endregion

		#region Properties
		public string TitleText { get; set; }

		public string MessageText { get; set; }

		public string ConfirmButtonText { get; set; }

		/// <summary>
		/// Whether the texts are localisation keys.
		/// </summary>
		public bool IsLocalized { get; set; }

		public event Action Confirmed;

		public event Action Closed;
		#endregion

		#region Public Methods
		public void ShowDialog()
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>
			{
				{ TITLE_PARAMETER, TitleText },
				{ MESSAGE_PARAMETER, MessageText },
				{ CONFIRM_BUTTON_PARAMETER, ConfirmButtonText },
				{ IS_LOCALIZED_PARAMETER, IsLocalized }
			};
			FlowManager.Instance.TriggerAction(SHOW_DIALOG_ACTION, parameters, null, LoadSceneMode.Additive);
		}
		#endregion
	}
}
