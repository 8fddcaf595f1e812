using UnityEngine;

/// <summary>
/// A component that watches subjects.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
	#region IObserver
	public virtual void OnNotify(ISubject subject, object args)
	{
	}
	#endregion
}
