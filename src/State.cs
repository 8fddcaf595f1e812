/// <summary>
/// One state of a Context's machine. The context begins it, updates it each frame while it is current, and once it
/// says it is done, ends it and begins the state of the id that GetNextStateId gives (none stops the machine).
/// A state watches the subjects of its list, as an Observer.
/// </summary>
public class State : Observer
{
	#region Fields
	/// <summary>
	/// The context that runs this state; the context sets it when it wakes.
	/// </summary>
	protected internal Context m_CurrentContext;
	#endregion

	#region Properties
	/// <summary>
	/// The id that the context knows this state by.
	/// </summary>
	public string StateId { get; protected set; }

	/// <summary>
	/// Whether the state has finished; the context then moves on to the next state.
	/// </summary>
	public bool IsDone { get; protected internal set; }
	#endregion

	#region State Methods
	public virtual void OnBegin()
	{
	}

	public virtual void OnEnd()
	{
	}

	/// <summary>
	/// Called each frame while the state is current.
	/// </summary>
	public virtual void UpdateState()
	{
	}

	/// <summary>
	/// The id of the state that follows this one; null when none does.
	/// </summary>
	public virtual string GetNextStateId()
	{
		return null;
	}
	#endregion
}
