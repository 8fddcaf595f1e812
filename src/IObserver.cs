/// <summary>
/// Something that watches subjects.
/// </summary>
public interface IObserver
{
	/// <summary>
	/// Called by a watched subject, with the argument it notifies.
	/// </summary>
	void OnNotify(ISubject subject, object args);
}
