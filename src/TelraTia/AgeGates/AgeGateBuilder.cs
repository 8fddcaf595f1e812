using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// Describes an age gate and shows it: the age gate view opens above the current view.
	/// </summary>
	public class AgeGateBuilder
	{
		#region Fields
		public const string MAX_ATTEMPTS_PARAMETER = "MAX_ATTEMPTS";
		#endregion

		#region Properties
		/// <summary>
		/// How many wrong answers the gate takes before it fails.
		/// </summary>
		public int MaxAttempts { get; set; }

		public event Action Failed;

		public event Action Succeeded;
		#endregion

		#region Public Methods
		public void ShowAgeGate()
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> { { MAX_ATTEMPTS_PARAMETER, MaxAttempts } };
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_AGE_GATE_POPUP, parameters, null, LoadSceneMode.Additive);
		}
		#endregion
	}
}
