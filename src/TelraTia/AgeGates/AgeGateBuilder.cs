using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	/// <summary>
	/// Describes an age gate and shows it: the age gate view opens above the current view, and tells the builder how
	/// it was left.
	/// </summary>
	public class AgeGateBuilder
	{
		#region Fields
		public const string MAX_ATTEMPTS_PARAMETER = "MAX_ATTEMPTS";
		public const string BUILDER_PARAMETER = "BUILDER";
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
			Dictionary<string, object> parameters = new Dictionary<string, object> { { MAX_ATTEMPTS_PARAMETER, MaxAttempts }, { BUILDER_PARAMETER, this } };
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_AGE_GATE_POPUP, parameters, null, LoadSceneMode.Additive);
		}

		/// <summary>
		/// Called by the age gate once it has closed: raises Succeeded or Failed.
		/// </summary>
		public void OnAgeGateClosed(AgeGate.eResult result)
		{
			Action raised = result == AgeGate.eResult.SUCCESS ? Succeeded : Failed;
			if (raised != null)
			{
				raised();
			}
		}
		#endregion
	}
}
