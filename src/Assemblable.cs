/*
 * Holds the move direction, the last touch position and the part-size fields of a touch-driven
 * cake part. It exposes overridable Start, OnNotify, Reset and touch hooks, none of which does
 * anything at this level.
 */
using UnityEngine;

public class Assemblable : SubjectObserver
{
	// eMoveDirection //
	public enum eMoveDirection
	{
		UP,
		DOWN
	};

	// Constants //
	protected const float MOVE_DISTANCE_THRESHOLD = 10.0f;

	// Editor Variables //
	public eMoveDirection m_MoveDirection = eMoveDirection.DOWN;
	public BakingTouchableObject m_touchableObject = null;
	
	// Private Properties //
	protected Vector3 m_LastTouchedPosition;
	protected bool m_IsAssembling;
	float m_MinDessertPartExtents = 0.0f;
	Vector3 m_DessertPartExtents;

	// Start is called before the first frame update
	protected override void Start()
	{

	}

	public override void OnNotify( ISubject subject, object args )
	{

	}

	public virtual void Reset()
	{

	}

	protected virtual void OnTouchBegan( Vector3 position )
	{

	}

	protected virtual void OnTouchEnded( Vector3 position )
	{

	}
}
