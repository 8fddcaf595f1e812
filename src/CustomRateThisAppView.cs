/*
 * A rate press tells the rate manager and closes the popup, while a close press only closes it.
 * When focus returns from the age gate with a success action, it behaves exactly like a direct
 * rate press.
 */
using TelraTia.DesignPattern;
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomRateThisAppView : RateThisAppView
{
	[SerializeField]
	private UIButton m_RateButton;

	[SerializeField]
	private UIButton m_CloseButton;

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
	}

	public override void GainFocus(Dictionary<string, object> parameters)
	{
		base.GainFocus(parameters);
		if (parameters.ValueEquals("FROM", "RATE_THIS_APP_AGE_GATE") && parameters.ValueEquals("ACTION", "SUCCESS"))
		{
			RateThisAppManager.Instance.HandleRateItPressed();
			FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
		}
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		// The base OnNotify is not called, so only these two buttons are handled here.
		if (m_RateButton.IsFired(aSubject, aArgs))
		{
			RateThisAppManager.Instance.HandleRateItPressed();
			FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
		}
		else if (m_CloseButton.IsFired(aSubject, aArgs))
		{
			FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
		}
	}
}
