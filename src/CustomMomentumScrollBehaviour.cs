/*
 * Decides what happens when a scroll touch ends. A scroll within the drag angle, or no active
 * touch, starts momentum. Otherwise, if snapping is on and nothing is already scrolling, it snaps
 * to the selected item; otherwise a touch scroll is simply finished. It then clears the drag-angle
 * flag and notifies observers.
 */
using UnityEngine;

public class CustomMomentumScrollBehaviour : MomentumScrollBehaviour
{
	public CustomMomentumScrollBehaviour(ScrollItemController scrollItemController) : base(scrollItemController)
	{
		
	}

	public override void OnScrollTouchEnd(ScrollTouchController scrollTouchCtrl)
	{
		if((scrollTouchCtrl.TouchSubState == ScrollTouchController.TouchSubStates.TouchScroll && m_IsWithinDragAngle) || scrollTouchCtrl.TouchSubState == ScrollTouchController.TouchSubStates.NotTouching)
		{
			StartScrollMomentum(scrollTouchCtrl);
		}
		else if(SnapSpeed > 0 && m_ScrollItemController.SnapItems)
		{
			// Snapping is occuring
			if(!m_ScrollItemController.IsScrolling)
			{
				// The selected index is mapped through ScrollItemReferenceIndex to get the scroll
				// target.
				ScrollTo(SnapSpeed, m_ScrollItemController.ScrollItemReferenceIndex[m_ScrollItemController.SelectedIndex], false, false);
			}
		}
		else if(scrollTouchCtrl.TouchSubState == ScrollTouchController.TouchSubStates.TouchScroll)
		{
			OnScrollFinished();
		}
		
		m_IsWithinDragAngle = false;
		m_ScrollItemController.NotifyObservers(scrollTouchCtrl);
    }
}
