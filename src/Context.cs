using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state machine: the States among this object's children, one of them current. SetCurrentState ends the current
/// state and begins the one of the id; each frame the current state is updated, and once it is done the machine
/// moves to the state of its next id, or stops when it names none.
/// </summary>
public class Context : MonoBehaviour
{
	#region Fields
	private List<State> m_States = new List<State>();
	private State m_CurrentState;
	private string m_PreviousStateId;
	#endregion

	#region Properties
	/// <summary>
	/// The state that runs; null before the first and after the last.
	/// </summary>
	public State CurrentState
	{
		get { return m_CurrentState; }
	}

	/// <summary>
	/// The id of the state that ran before the current one; null before a second state begins.
	/// </summary>
	public string PreviousStateId
	{
		get { return m_PreviousStateId; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_States.AddRange(GetComponentsInChildren<State>(true));
		foreach (State state in m_States)
		{
			state.m_CurrentContext = this;
		}
	}

	protected virtual void Update()
	{
		if (m_CurrentState == null)
		{
			return;
		}
		m_CurrentState.UpdateState();
		if (m_CurrentState != null && m_CurrentState.IsDone)
		{
			SetCurrentState(m_CurrentState.GetNextStateId());
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Ends the current state and begins the state of the id; a null or empty id stops the machine.
	/// </summary>
	public void SetCurrentState(string stateId)
	{
		State next = string.IsNullOrEmpty(stateId) ? null : m_States.Find(state => state.StateId == stateId);
		if (next == null && !string.IsNullOrEmpty(stateId))
		{
			Debug.LogError("Context " + name + ": no state " + stateId);
		}

		if (m_CurrentState != null)
		{
			m_PreviousStateId = m_CurrentState.StateId;
			m_CurrentState.OnEnd();
		}
		m_CurrentState = next;
		if (next != null)
		{
			next.IsDone = false;
			next.OnBegin();
		}
	}
	#endregion
}
