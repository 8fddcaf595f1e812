/// <summary>
/// A component that both watches subjects and is watched.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
	#region IObserver
	public virtual void OnNotify(ISubject subject, object args)
	{
	}
	#endregion
}
