using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The root component of a view's scene. The FlowManager loads it with its parameters, opens it, takes its focus
/// away when another view opens above it, gives the focus back, and closes it. Opening and closing are sequences:
/// a view that animates overrides StartOpeningSequence or StartClosingSequence and calls the base when done.
/// </summary>
public class View : Observer
{
	#region Types
	/// <summary>
	/// Where the view is in its life in the flow.
	/// </summary>
	public enum eStateId
	{
		LOADING,
		OPENING,
		OPENED,
		CLOSING,
		CLOSED
	}
	#endregion

	#region Fields
	/// <summary>
	/// The parameters the view was loaded or given the focus with; a closing view hands its own on to the view
	/// beneath.
	/// </summary>
	protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

	/// <summary>
	/// The telemetry context of what happens in the view: its node of the flow.
	/// </summary>
	protected TelemetryContext m_TelemetryContext = new TelemetryContext();

	private string m_FromViewKey = string.Empty;
	private eStateId m_State = eStateId.LOADING;
	#endregion

	#region Properties
	public eStateId State
	{
		get { return m_State; }
	}

	/// <summary>
	/// The key of the view that this one was opened from; empty for the first view.
	/// </summary>
	protected string FromViewKey
	{
		get { return m_FromViewKey; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
	}
	#endregion

	#region Flow Methods
	/// <summary>
	/// Called once the view's scene is loaded, before it opens.
	/// </summary>
	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
	{
		m_Parameters = parameters ?? new Dictionary<string, object>();
		object fromViewKey;
		m_FromViewKey = m_Parameters.TryGetValue(FlowManager.FROM_PARAMETER, out fromViewKey) ? fromViewKey as string ?? string.Empty : string.Empty;
		if (FlowManager.Instance.CurrentViewNode != null)
		{
			m_TelemetryContext = FlowManager.Instance.CurrentViewNode;
		}
	}

	/// <summary>
	/// Called when the view above this one has closed, with that view's parameters.
	/// </summary>
	public virtual void GainFocus(Dictionary<string, object> parameters)
	{
		m_Parameters = parameters ?? new Dictionary<string, object>();
		OnFocusGain();
	}

	/// <summary>
	/// Starts the opening sequence.
	/// </summary>
	public void Open()
	{
		m_State = eStateId.OPENING;
		StartOpeningSequence();
	}

	/// <summary>
	/// Adds the given parameters to the view's own, then starts the closing sequence.
	/// </summary>
	public void Close(Dictionary<string, object> parameters)
	{
		if (parameters != null)
		{
			foreach (KeyValuePair<string, object> parameter in parameters)
			{
				m_Parameters[parameter.Key] = parameter.Value;
			}
		}
		m_State = eStateId.CLOSING;
		StartClosingSequence();
	}

	/// <summary>
	/// Starts losing the focus to a view that opens above this one.
	/// </summary>
	public void LoseFocus()
	{
		StartFocusLosingSequence();
	}
	#endregion

	#region IObserver
	/// <summary>
	/// A fired button of the view that names a flow action (its action key) runs that action above the view; a recipe
	/// card's key names its recipe, which it loads itself.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		UIButton button = subject as UIButton;
		if (button != null && !(button is RecipeUIButtonActivation) && !string.IsNullOrEmpty(button.m_ActionKey) && button.IsFired(subject, args))
		{
			FlowManager.Instance.TriggerAction(button.m_ActionKey, null, null, LoadSceneMode.Additive);
		}
	}
	#endregion

	#region Sequences
	/// <summary>
	/// Ends the opening: the view is open, and so are its view components.
	/// </summary>
	protected virtual void StartOpeningSequence()
	{
		OnViewOpened();
		foreach (ViewComponent component in GetComponentsInChildren<ViewComponent>())
		{
			component.OnViewOpened();
		}
		FlowManager.Instance.OnViewOpened(this);
	}

	/// <summary>
	/// Ends the closing at once; a view that animates ends it later with OnViewClosed.
	/// </summary>
	protected virtual void StartClosingSequence()
	{
		OnViewClosed();
	}

	protected virtual void StartFocusLosingSequence()
	{
	}

	protected virtual void OnViewOpened()
	{
		m_State = eStateId.OPENED;
	}

	/// <summary>
	/// The view is closed: the flow removes it, and hands its parameters on.
	/// </summary>
	protected virtual void OnViewClosed()
	{
		m_State = eStateId.CLOSED;
		FlowManager.Instance.OnViewClosed(this, m_Parameters);
	}

	protected virtual void OnFocusGain()
	{
	}
	#endregion
}
