/// <summary>
/// A part of a view's scene that follows the view: it is told when the view has opened. It watches and can be
/// watched, as a SubjectObserver.
/// </summary>
public class ViewComponent : SubjectObserver
{
	#region View Messages
	/// <summary>
	/// Called when the view that holds this component has opened.
	/// </summary>
	public virtual void OnViewOpened()
	{
	}
	#endregion
}
