using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the player between views as the flow file says. The file lists the views (key and scene) and the actions
/// that lead from each view, or from any view, to another:
/// &lt;Flow&gt;&lt;Action key="GO_TO_STORE" view="STORE"/&gt;&lt;View key="SPLASH" scene="Splash"&gt;&lt;Action key="NEXT" view="MAIN_MENU"/&gt;&lt;/View&gt;&lt;/Flow&gt;.
/// An action opens its view above the current one (Additive) or in place of all of them (Single); CLOSE closes the
/// top view and gives the focus back to the view beneath, with the closed view's parameters and FROM set to its key.
/// A view marked replace="true" (a screen, such as a recipe step) opens in place of the current view: that view
/// closes first, and the new one opens once it has closed. A view marked closeBeneath="true" opens above the current
/// view, then closes every view beneath it.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
	#region Fields
	public const string CLOSE_ACTION = "CLOSE";
	public const string FROM_PARAMETER = "FROM";
	private const string NEXT_ACTION = "NEXT";

	private const string VIEW_TAG = "View";
	private const string ACTION_TAG = "Action";
	private const string KEY_ATTRIBUTE = "key";
	private const string SCENE_ATTRIBUTE = "scene";
	private const string VIEW_ATTRIBUTE = "view";
	private const string REPLACE_ATTRIBUTE = "replace";
	private const string CLOSE_BENEATH_ATTRIBUTE = "closeBeneath";

	private Dictionary<string, ViewNode> m_Nodes = new Dictionary<string, ViewNode>();
	private Dictionary<string, string> m_GlobalActions = new Dictionary<string, string>();
	private List<ViewNode> m_Stack = new List<ViewNode>();
	private bool m_IsBusy;
	private string m_LastActiveViewKey = string.Empty;
	private Action m_OnActionCompleted;
	private Action m_OpenAfterClosing;
	#endregion

	#region Properties
	/// <summary>
	/// Whether a view is being opened or closed.
	/// </summary>
	public bool IsBusy
	{
		get { return m_IsBusy; }
	}

	/// <summary>
	/// The top view of the stack; null when its scene holds no view.
	/// </summary>
	public View CurrentView
	{
		get { return CurrentViewNode != null ? CurrentViewNode.View : null; }
	}

	public ViewNode CurrentViewNode
	{
		get { return m_Stack.Count > 0 ? m_Stack[m_Stack.Count - 1] : null; }
	}

	/// <summary>
	/// The key of the view that was on top before the last change.
	/// </summary>
	public string LastActiveViewKey
	{
		get { return m_LastActiveViewKey; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reads the flow file at the resource path and opens the view of the start key.
	/// </summary>
	public void Launch(string flowPath, string startKey, bool additive)
	{
		LoadFlow(flowPath);
		OpenView(startKey, null, additive ? LoadSceneMode.Additive : LoadSceneMode.Single, null);
	}

	/// <summary>
	/// Runs an action from the current view: opens the view it leads to, or closes the top view for CLOSE.
	/// An action that the current view and the flow's global actions do not know is logged and ignored.
	/// </summary>
	public void TriggerAction(string action, Dictionary<string, object> parameters = null, Action onActionCompleted = null, LoadSceneMode mode = LoadSceneMode.Single)
	{
		string target = null;
		ViewNode current = CurrentViewNode;
		if (action != CLOSE_ACTION && !(current != null && current.Actions.TryGetValue(action, out target)) && !m_GlobalActions.TryGetValue(action, out target))
		{
			Debug.LogError("FlowManager: unknown action " + action + " from view " + (current != null ? current.Key : "(none)"));
			return;
		}

		if (action == CLOSE_ACTION || target == CLOSE_ACTION)
		{
			CloseCurrentView(parameters, onActionCompleted);
		}
		else
		{
			OpenView(target, parameters, mode, onActionCompleted);
		}
	}

	public bool IsViewOnTheStack(string viewKey)
	{
		return m_Stack.Exists(node => node.Key == viewKey);
	}

	/// <summary>
	/// Called by a view when its opening sequence has ended.
	/// </summary>
	public void OnViewOpened(View view)
	{
		if (CurrentView == view)
		{
			EndChange();
		}
	}

	/// <summary>
	/// Called by a view when its closing sequence has ended, with the parameters it hands on.
	/// </summary>
	public void OnViewClosed(View view, Dictionary<string, object> parameters)
	{
		ViewNode node = m_Stack.Find(held => held.View == view);
		if (node != null)
		{
			RemoveView(node, parameters);
		}
	}
	#endregion

	#region Private Methods
	private void LoadFlow(string flowPath)
	{
		m_Nodes.Clear();
		m_GlobalActions.Clear();

		TextAsset flowFile = Resources.Load(flowPath) as TextAsset;
		if (flowFile == null)
		{
			Debug.LogError("FlowManager: no flow file at " + flowPath);
			return;
		}

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(flowFile.text);
		SecurityElement root = parser.ToXml();
		if (root.Children == null)
		{
			return;
		}

		foreach (SecurityElement element in root.Children)
		{
			if (element.Tag == ACTION_TAG)
			{
				m_GlobalActions[element.Attribute(KEY_ATTRIBUTE)] = element.Attribute(VIEW_ATTRIBUTE);
			}
			else if (element.Tag == VIEW_TAG)
			{
				ViewNode node = new ViewNode(element.Attribute(KEY_ATTRIBUTE), element.Attribute(SCENE_ATTRIBUTE));
				node.ReplacesCurrent = element.Attribute(REPLACE_ATTRIBUTE) == "true";
				node.ClosesViewsBeneath = element.Attribute(CLOSE_BENEATH_ATTRIBUTE) == "true";
				foreach (SecurityElement action in element.GetElementsByTagName(ACTION_TAG))
				{
					node.Actions[action.Attribute(KEY_ATTRIBUTE)] = action.Attribute(VIEW_ATTRIBUTE);
				}
				m_Nodes[node.Key] = node;
			}
		}
	}

	private void OpenView(string viewKey, Dictionary<string, object> parameters, LoadSceneMode mode, Action onActionCompleted)
	{
		ViewNode definition;
		if (viewKey == null || !m_Nodes.TryGetValue(viewKey, out definition))
		{
			Debug.LogError("FlowManager: the flow has no view " + viewKey);
			return;
		}

		ViewNode current = CurrentViewNode;
		Dictionary<string, object> viewParameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
		if (current != null && !viewParameters.ContainsKey(FROM_PARAMETER))
		{
			viewParameters[FROM_PARAMETER] = current.Key;
		}

		StartChange(current, onActionCompleted);
		if (mode == LoadSceneMode.Additive && definition.ReplacesCurrent && current != null)
		{
			m_OpenAfterClosing = () => PushView(definition, viewParameters, mode);
			if (current.View != null)
			{
				current.View.Close(null);
			}
			else
			{
				RemoveView(current, null);
			}
			return;
		}
		if (mode == LoadSceneMode.Single)
		{
			// The views left behind close, as the change of scene ends them.
			List<ViewNode> left = new List<ViewNode>(m_Stack);
			m_Stack.Clear();
			left.FindAll(node => node.View != null).ForEach(node => node.View.Close(null));
		}
		else if (current != null && current.View != null)
		{
			current.View.LoseFocus();
		}
		PushView(definition, viewParameters, mode);
	}

	private void PushView(ViewNode definition, Dictionary<string, object> viewParameters, LoadSceneMode mode)
	{
		ViewNode node = new ViewNode(definition.Key, definition.SceneName);
		foreach (KeyValuePair<string, string> action in definition.Actions)
		{
			node.Actions[action.Key] = action.Value;
		}
		m_Stack.Add(node);
		StartCoroutine(LoadView(node, viewParameters, mode));
	}

	private IEnumerator LoadView(ViewNode node, Dictionary<string, object> parameters, LoadSceneMode mode)
	{
		SceneManager.LoadScene(node.SceneName, mode);

		// The scene's objects wake during the frame that follows the load.
		yield return null;

		foreach (View view in UnityEngine.Object.FindObjectsOfType<View>())
		{
			if (!m_Stack.Exists(held => held.View == view))
			{
				node.View = view;
				break;
			}
		}

		Debug.Log("FlowManager: opened view " + node.Key + " (scene " + node.SceneName + ")");
		if (node.View != null)
		{
			node.View.OnViewLoaded(parameters);
			node.View.Open();
			CloseViewsBeneath(node);
		}
		else
		{
			EndChange();
			CloseViewsBeneath(node);
			// A scene with no view of its own, as the splash is, goes on by itself through its NEXT action.
			if (node.Actions.ContainsKey(NEXT_ACTION))
			{
				TriggerAction(NEXT_ACTION);
			}
		}
	}

	private void CloseCurrentView(Dictionary<string, object> parameters, Action onActionCompleted)
	{
		ViewNode current = CurrentViewNode;
		if (current == null)
		{
			Debug.LogWarning("FlowManager: no view to close");
			return;
		}

		StartChange(current, onActionCompleted);
		if (current.View != null)
		{
			current.View.Close(parameters);
		}
		else
		{
			RemoveView(current, parameters);
		}
	}

	private void RemoveView(ViewNode node, Dictionary<string, object> parameters)
	{
		m_Stack.Remove(node);
		DestroyView(node);
		if (m_OpenAfterClosing != null)
		{
			Action open = m_OpenAfterClosing;
			m_OpenAfterClosing = null;
			open();
			return;
		}

		ViewNode beneath = CurrentViewNode;
		EndChange();
		if (beneath != null && beneath.View != null)
		{
			Dictionary<string, object> focusParameters = parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>();
			focusParameters[FROM_PARAMETER] = node.Key;
			beneath.View.GainFocus(focusParameters);
		}
	}

	/// <summary>
	/// Destroys the view's objects and unloads its scene.
	/// </summary>
	private void DestroyView(ViewNode node)
	{
		if (node.View != null)
		{
			Destroy(node.View.transform.root.gameObject);
		}
		SceneManager.UnloadSceneAsync(node.SceneName);
		Debug.Log("FlowManager: closed view " + node.Key);
	}

	/// <summary>
	/// Closes and removes the views beneath the node, when it is a view that closes them.
	/// </summary>
	private void CloseViewsBeneath(ViewNode node)
	{
		if (!m_Nodes[node.Key].ClosesViewsBeneath)
		{
			return;
		}
		foreach (ViewNode beneath in m_Stack.GetRange(0, m_Stack.IndexOf(node)))
		{
			m_Stack.Remove(beneath);
			if (beneath.View != null)
			{
				beneath.View.Close(null);
			}
			DestroyView(beneath);
		}
	}

	private void StartChange(ViewNode current, Action onActionCompleted)
	{
		m_IsBusy = true;
		m_LastActiveViewKey = current != null ? current.Key : string.Empty;
		m_OnActionCompleted = onActionCompleted;
	}

	private void EndChange()
	{
		m_IsBusy = false;
		Action onActionCompleted = m_OnActionCompleted;
		m_OnActionCompleted = null;
		if (onActionCompleted != null)
		{
			onActionCompleted();
		}
	}
	#endregion
}
