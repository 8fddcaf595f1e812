/*
 * Moves this object vertically by touch drag toward an assembled anchor, snapping onto it within
 * m_DragSnapThreshold and keeping it from passing the separated anchor. The first drag starts
 * assembling and notifies observers. Each later move either completes assembly or reports
 * progress, and the stored touch position means each step uses only the change since the previous
 * event.
 */
using UnityEngine;

public class SnapToAnchorAssembleController : AssembleController
{
	Vector3 m_PreviousTouchPosition = Vector3.zero;
	
	protected override void StartAssembling()
	{
		NotifyObservers( eAssemblingEvent.ASSEMBLING );
	}

	protected override void OnTouchBegan( Vector3 position )
	{
		base.OnTouchBegan( position );
		m_PreviousTouchPosition = position;		
	}	
	
	protected override void OnTouchMoved( Vector3 position )
	{
		if( m_MoveType == eMoveType.DRAG && m_IsAssembled == false )
		{
			// Only vertical drag counts; drag against m_MoveDirection is zeroed.
			float dragDistance = (position - m_PreviousTouchPosition).y;

			if( m_MoveDirection == eMoveDirection.DOWN && dragDistance > 0 )
                dragDistance = 0;
            else if( m_MoveDirection == eMoveDirection.UP && dragDistance < 0 )
                dragDistance = 0;

			if( m_IsAssembling == false )
			{
				m_IsAssembling = true;
				StartAssembling();
			}
			
			float topAssembledYPos = m_TopLayerAssembledAnchor.transform.position.y;
            // The object moves by the signed drag, along m_MoveDirection in y.
            float posYAfterDragging = this.transform.position.y + dragDistance;
			
            // && binds tighter than ||, so each direction gets its own test; e.g. moving DOWN from
            // y 5 with a 0.3 drag gives 4.7, and with the anchor at 4.6 and threshold 0.2 the test
            // 4.7 <= 4.8 snaps.
            bool hasReachedAssembledState = m_MoveDirection == eMoveDirection.DOWN
			                                && posYAfterDragging <= topAssembledYPos + m_DragSnapThreshold
			                                || m_MoveDirection == eMoveDirection.UP 
			                                   && posYAfterDragging >= topAssembledYPos - m_DragSnapThreshold;
			if( hasReachedAssembledState )
			{
				SetPositionY( topAssembledYPos );
				OnAssemblingCompleted();			
			}
			else
			{
				float topSeparatedYPos = m_TopLayerSeparatedAnchor.transform.position.y;
                bool hasReachedSeparatedState = m_MoveDirection == eMoveDirection.DOWN
				                                && posYAfterDragging > topSeparatedYPos
                                                || m_MoveDirection == eMoveDirection.UP
				                                   && posYAfterDragging < topSeparatedYPos;
				// The new position applies only while on the assembled side of the separated
				// anchor; progress is reported either way.
				if( hasReachedSeparatedState == false )
					SetPositionY( posYAfterDragging );

				OnAssemblingUpdate();
			}
			
			// Updated only inside the drag branch, so moves rejected above don't shift the
			// reference.
			m_PreviousTouchPosition = position;
		}		
	}
}
