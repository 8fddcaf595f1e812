using System.Collections.Generic;
using TelraTia.DesignPattern;
using UnityEngine;

/// <summary>
/// A component that watches subjects: it registers with the subjects of its list when it starts and leaves them
/// when it is destroyed.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
	#region Fields
	/// <summary>
	/// The subjects watched, as the scene sets them.
	/// </summary>
	public List<Subject> m_SubjectsList = new List<Subject>();
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		m_SubjectsList.SetObserver(this, true);
	}

	protected virtual void OnDestroy()
	{
		m_SubjectsList.SetObserver(this, false);
	}
	#endregion

	#region IObserver
	public virtual void OnNotify(ISubject subject, object args)
	{
	}
	#endregion
}
