using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the objects of a step that hint at themselves when the player idles (their InactivityObject): the step
/// starts their countdowns, and a touch stops their hints and countdowns until the step starts them again.
/// </summary>
public class InactivityManager
{
	#region Fields
	private static InactivityManager m_Instance;

	private List<GameObject> m_InactivityObjects = new List<GameObject>();
	#endregion

	#region Properties
	public static InactivityManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new InactivityManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	public void AddInactivityObject(GameObject inactivityObject)
	{
		if (inactivityObject != null && !m_InactivityObjects.Contains(inactivityObject))
		{
			m_InactivityObjects.Add(inactivityObject);
		}
	}

	/// <summary>
	/// Stops the object's hint and watches it no more.
	/// </summary>
	public void RemoveInactivityObject(GameObject inactivityObject)
	{
		if (m_InactivityObjects.Remove(inactivityObject))
		{
			Stop(inactivityObject);
		}
	}

	public void ClearList()
	{
		m_InactivityObjects.Clear();
	}

	/// <summary>
	/// Stops the hints that play and starts every countdown anew.
	/// </summary>
	public void StartInactivityObject()
	{
		foreach (GameObject watched in m_InactivityObjects.ToArray())
		{
			InactivityObject inactivityObject = watched != null ? watched.GetComponent<InactivityObject>() : null;
			if (inactivityObject != null)
			{
				inactivityObject.StopAnimation();
				inactivityObject.StartInactivityTimer();
			}
		}
	}

	public void StopAllInactivityObjects()
	{
		foreach (GameObject watched in m_InactivityObjects.ToArray())
		{
			Stop(watched);
		}
	}
	#endregion

	#region Private Methods
	private static void Stop(GameObject watched)
	{
		InactivityObject inactivityObject = watched != null ? watched.GetComponent<InactivityObject>() : null;
		if (inactivityObject != null)
		{
			inactivityObject.StopAnimation();
		}
	}
	#endregion
}
