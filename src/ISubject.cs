/// <summary>
/// Something that observers can watch: it tells them when something happens, with an argument.
/// </summary>
public interface ISubject
{
	void RegisterObserver(IObserver observer);

	void UnregisterObserver(IObserver observer);

	void NotifyObservers(object args = null);
}
