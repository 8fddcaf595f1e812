/*
 * Each frame, Update reads the platform's reachability and compares it with the state saved in
 * Awake or at the last change; only on a change does it save the new state and call each
 * registered callback with it. Registering one callback twice makes it run twice per change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the network: tells registered callbacks when the internet becomes reachable or unreachable.
/// </summary>
public class LandanoInternetReachability : SingletonComponent<LandanoInternetReachability>
{
	#region Fields
	public delegate void OnReacheabiltyChanged(bool isReachable);

	private List<OnReacheabiltyChanged> m_Callbacks = new List<OnReacheabiltyChanged>();
	private bool m_WasReachable;
	#endregion

	#region Properties
	public bool IsInternetReachable
	{
		// Any reachability other than NotReachable counts as reachable, through carrier data or a
		// local network alike.
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		m_WasReachable = IsInternetReachable;
	}

	private void Update()
	{
		bool isReachable = IsInternetReachable;
		if (isReachable != m_WasReachable)
		{
			m_WasReachable = isReachable;
			// The copy lets a callback register or unregister during the loop without the list
			// changing under the foreach.
			foreach (OnReacheabiltyChanged callback in m_Callbacks.ToArray())
			{
				callback(isReachable);
			}
		}
	}
	#endregion

	#region Public Methods
	public void RegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks.Add(callback);
	}

	public void UnRegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks.Remove(callback);
	}
	#endregion
}
