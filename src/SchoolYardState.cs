/*
 * Base for schoolyard states. Awake copies the ID chosen in the inspector into StateId. Start
 * caches the current context as SchoolYardContext for derived states. StartEndPhase marks the
 * state done so the state machine can advance. The other overrides only forward to State.
 */
using UnityEngine;

public class SchoolYardState : State
{
	[TypeSafeEnumAttribute(typeof(eSchoolYardStateId))]
	public string m_SchoolYardStateId;
	protected SchoolYardContext m_SchoolYardContext;

	protected virtual void Awake()
	{
		// make sure we're connected with our state ID even if we forget to start from editor
		StateId = m_SchoolYardStateId;
	}
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		// Set context for states calcs
		m_SchoolYardContext = m_CurrentContext as SchoolYardContext;	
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
	
	public override string GetNextStateId ()
	{
		return base.GetNextStateId();
	}

	protected virtual void StartEndPhase()
	{
		// This no-argument overload lets the method be passed as a plain callback; it forwards to
		// the object overload with null.
		StartEndPhase(null);
	}

	protected virtual void StartEndPhase(object param = null)
	{
		IsDone = true;
	}
}
