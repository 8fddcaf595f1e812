using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that observers can watch. Notifying works on a copy of the observer list, so observers may
/// register or leave while being told.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
	#region Fields
	private List<IObserver> m_Observers = new List<IObserver>();
	#endregion

	#region MonoBehaviour Messages
	protected virtual void OnDestroy()
	{
		m_Observers.Clear();
	}
	#endregion

	#region ISubject
	public virtual void RegisterObserver(IObserver observer)
	{
		if (observer != null && !m_Observers.Contains(observer))
		{
			m_Observers.Add(observer);
		}
	}

	public virtual void UnregisterObserver(IObserver observer)
	{
		m_Observers.Remove(observer);
	}

	public virtual void NotifyObservers(object args = null)
	{
		foreach (IObserver observer in m_Observers.ToArray())
		{
			if (m_Observers.Contains(observer))
			{
				observer.OnNotify(this, args);
			}
		}
	}
	#endregion
}
