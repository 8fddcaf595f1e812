using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root component of a view's scene. The FlowManager loads it with its parameters, opens it, takes its focus
/// away when another view opens above it, gives the focus back, and closes it. Opening and closing are sequences:
/// a view that animates overrides StartOpeningSequence or StartClosingSequence and calls the base when done.
/// </summary>
public class View : Observer
{
	#region Fields
	/// <summary>
	/// The parameters the view was loaded or given the focus with; a closing view hands its own on to the view
	/// beneath.
	/// </summary>
	protected Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

	private string m_FromViewKey = string.Empty;
	#endregion

	#region Properties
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
	/// Ends the closing: the view is closed and the flow removes it.
	/// </summary>
	protected virtual void StartClosingSequence()
	{
		OnViewClosed();
		FlowManager.Instance.OnViewClosed(this, m_Parameters);
	}

	protected virtual void StartFocusLosingSequence()
	{
	}

	protected virtual void OnViewOpened()
	{
	}

	protected virtual void OnViewClosed()
	{
	}

	protected virtual void OnFocusGain()
	{
	}
	#endregion
}
