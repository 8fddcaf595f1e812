/*
 * Base class for the payoff states. Awake copies the inspector id into StateId, and Start casts
 * the shared context to PayoffContext for subclasses. StartEndPhase sets IsDone, and
 * GetNextStateId returns null unless a subclass overrides it.
 */
using System;
using UnityEngine;

public class PayoffState : State
{
	#region Members

	[TypeSafeEnum(typeof(ePayoffStateId))]
	public String m_PayoffStateId;
	protected PayoffContext m_PayoffContext;
	#endregion

	#region Main Methods

	protected virtual void Awake()
	{
		StateId = m_PayoffStateId;
	}

	protected override void Start()
	{
		base.Start();
		m_PayoffContext = m_CurrentContext as PayoffContext;
	}

	public override void OnBegin()
	{
		base.OnBegin();
	}

	public override void OnEnd()
	{
		base.OnEnd();
	}

	public override void UpdateState()
	{
		base.UpdateState();
	}

	public override String GetNextStateId()
	{
		return null;
	}

	public virtual void StartEndPhase(object param = null)
	{
		IsDone = true;
	}
	#endregion
}
