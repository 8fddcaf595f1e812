using System.Collections.Generic;
using TelraTia.DesignPattern;

/// <summary>
/// A component that both watches subjects and is watched: it registers with the subjects of its list when it
/// starts and leaves them when it is destroyed.
/// </summary>
public class SubjectObserver : Subject, IObserver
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

	protected override void OnDestroy()
	{
		m_SubjectsList.SetObserver(this, false);
		base.OnDestroy();
	}
	#endregion

	#region IObserver
	public virtual void OnNotify(ISubject subject, object args)
	{
	}
	#endregion
}
