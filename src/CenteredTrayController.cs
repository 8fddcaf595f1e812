/*
 * Drives a scrolling item tray that centres the tapped, dropped or snapped item and, during a
 * first-time recipe that has challenge items, steers scrolling toward a challenge item. The tap,
 * drop and touch-end handlers all go through ScrollTo, which scrolls to the nearest slot, to the
 * given container, or to the first challenge item. ScrollToIndexFromOffset also redirects a target
 * to the first copy of the same item. The first open after each close scrolls with momentum and
 * with snapping off. Snapping and the arrow come back through ActivateScrollSnap once the user
 * touches the tray.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// This is used on trays where the selected item should be scrolled into the middle of the stencil. This class also
/// provides scroll on tap.
/// </summary>
public class CenteredTrayController : LunchboxTrayController
{
	/// <summary>
	/// Negative velocity applied once per open, when snapping is off, so the tray drifts without
	/// settling on an item.
	/// </summary>
	public const float INITIAL_MOMEMTUM_VELOCITY = -5000f;
	/// <summary>
	/// Cleared by CloseTray, so it must be set again for each open to take effect.
	/// </summary>
	public bool m_SnapToChallengeItem;
	
	[SerializeField]
	protected bool m_ScrollOnTap;
	[SerializeField]
	protected GameObject m_TrayArrow;
	
	public bool m_NoSnapOnTrayOpen = true;
	[SerializeField]
	protected bool m_AutoScrollNoSnapUseMomentum = true;

	/// <summary>
	/// Remembers the tapped item so OnItemSnap does not repeat the tap handling and sound when that
	/// same item snaps into place.
	/// </summary>
	private ItemContainer m_ItemTapped;
	/// <summary>
	/// Set on the first open and reset by CloseTray, so every open after a close gets the no-snap
	/// momentum start.
	/// </summary>
	private bool m_FirstTimeOpened;
	private bool m_ItemHasBeenSelected;

	public bool ItemHasBeenSelected {
		get {
			return m_ItemHasBeenSelected;
		}
	}

	public override void OpenTray()
	{
		base.OpenTray();

		if( m_TrayDataController.m_ScrollItemController.IsScrollable)
		{
			//if this is the first toime, dont snap and dont show the arrow
			//the arrow will show once the user scrolls or taps on an item
			if( !m_FirstTimeOpened && m_NoSnapOnTrayOpen)
			{
				m_FirstTimeOpened = true;
				m_TrayArrow.SetActive(false);
				m_TrayDataController.m_ScrollItemController.SnapItems = false;
				
				if( m_AutoScrollNoSnapUseMomentum)
				{
					MomentumScrollBehaviour momentum = m_TrayDataController.m_ScrollItemController.ScrollBehaviour as MomentumScrollBehaviour;
					if( momentum != null)
						momentum.ScrollAtMomemtumVelocity(INITIAL_MOMEMTUM_VELOCITY);
				}
			}
		}
		else
		{
			m_TrayArrow.SetActive(false);
		}

	}

	public override void CloseTray()
	{
		base.CloseTray();
		m_FirstTimeOpened = false;
		m_SnapToChallengeItem = false;
	}

	/// <summary>
	/// Recorded before scrolling so the snap this scroll causes is recognised as the tapped item.
	/// </summary>
	protected override void OnItemTouchTap( ItemContainer itemContainer )
	{
		m_ItemTapped = itemContainer;
		ScrollTo(itemContainer);
		ItemHoverLogic(itemContainer);

		base.OnItemTouchTap (itemContainer);
	}

	protected override void OnItemTouchDrop( ItemContainer itemContainer )
	{
		base.OnItemTouchDrop(itemContainer);
		ScrollTo(itemContainer);
	}

	/// <summary>
	/// An item that snaps to the centre is handled like a tap, unless the user just tapped it; the
	/// highlight is applied in both cases.
	/// </summary>
	protected override void OnItemSnap( ScrollDataItem dataItem)
	{
		base.OnItemSnap(dataItem);
		ItemContainer itemContainer = GetItemContainerFromScrollDataItem(dataItem);
		if(m_TrayListener != null && itemContainer != null)
		{
			if(m_ItemTapped != itemContainer)
			{
				m_TrayListener.OnItemTouchTap(itemContainer);
				ItemHoverLogic(itemContainer);
                m_ItemTapped = null;

                // Do not play button sound if the item was already on stencil
                // Cuz we were scrolling but not selecting it
                
                if (dataItem.m_SFXTap != null)
                {
                    AudioManager.Instance.PlaySFX(dataItem.m_SFXTap);
                }
            }
            HighlightItem(dataItem.m_ItemId);
		}

	}
	
	/// <summary>
	/// Outside challenge mode snapping is only re-enabled. In challenge mode ScrollTo() runs with
	/// no item, which scrolls back to the first challenge item.
	/// </summary>
	protected override void OnScrollTouchEnd(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchEnd(scrollTouchController);
		ActivateScrollSnap(!ShouldAutoSnapToChallenge());
	}
	
	protected override void OnScrollTouchCancel(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchCancel(scrollTouchController);
		ActivateScrollSnap();
	}
	
	/// <summary>
	/// A target that is not a challenge item moves to the first index holding the same item id; for
	/// example, a target at index 5 that repeats the item at index 1 becomes index 1.
	/// </summary>
	protected override void ScrollToIndexFromOffset (int itemIndex, int offset)
	{
		if (ShouldAutoSnapToChallenge()){
			// Check if challenge item
			// Other items may repeat as clones
			// And we target the first clone of the item
			GameObject targetItem = m_TrayDataController.m_ScrollItemController.ItemContainers[itemIndex];
			ItemContainer targetIC = targetItem.GetComponent<DraggableItemContainer>();
			bool isChallenge = m_ChallengeItemIds.Exists(x => targetIC != null && x.CompareTo(targetIC.m_ItemId) == 0);
			if (!isChallenge){
				int newTarget = m_TrayDataController.m_ScrollItemController.ItemContainers.FindIndex(
					x => x.GetComponent<DraggableItemContainer>() != null && targetIC != null &&
					x.GetComponent<DraggableItemContainer>().m_ItemId == targetIC.m_ItemId );
				if (newTarget >= 0 && newTarget < m_TrayDataController.m_ScrollItemController.ItemContainers.Count){
					itemIndex = newTarget;
				}
			}
		}
		base.ScrollToIndexFromOffset(itemIndex, offset);
	}
	
	
	/// <summary>
	/// Has no effect on a tray that cannot scroll; otherwise it shows the arrow, marks that a
	/// selection happened and re-enables snapping.
	/// </summary>
	private void ActivateScrollSnap(bool doNoScroll = false)
	{
		if(m_TrayDataController.m_ScrollItemController.IsScrollable)
		{
		    m_TrayArrow.SetActive(true);
			m_ItemHasBeenSelected = true;
			m_TrayDataController.m_ScrollItemController.SnapItems = true;
			if( !doNoScroll)
				ScrollTo();
		}
	}

	private ItemContainer GetItemContainerFromScrollDataItem(ScrollDataItem dataItem)
	{
		// The container is the parent of the displayed object; null comes back if either one is
		// missing.
		if(dataItem.m_ToBeDisplayed != null)
		{
			Transform parent = dataItem.m_ToBeDisplayed.transform.parent;
			if(parent != null)
				return parent.GetComponent<ItemContainer>();
		}
		return null;
	}

	private void ScrollToItemContainer(ItemContainer itemContainer)
	{
		if(itemContainer == null)
			return;
			
		// ActivateScrollSnap(true) turns snapping on without first scrolling to the nearest item,
		// then scrolls straight to the container's index.
		if(m_ScrollOnTap && m_TrayDataController.m_ScrollItemController.IsScrollable)
		{
			ActivateScrollSnap(true);
			m_TrayDataController.m_ScrollItemController.ScrollTo(SCROLL_TO_SPEED, m_TrayDataController.m_ScrollItemController.GetItemIndexByScrollDataItem(itemContainer.ScrollDataItem), true);
		}
	}

	private void ScrollTo(ItemContainer itemContainer = null, bool toNearest = false)
	{
		// In challenge mode nothing happens if the item is already selected. A challenge item is
		// scrolled to; any other item, or null, sends the tray to the first challenge id.
		if (ShouldAutoSnapToChallenge()){
			//check if the item is already the selected comp
			bool isSelected = false;
			if (itemContainer != null && m_TrayDataController.m_ScrollItemController.GetSelectedComponent() != null){
				isSelected = itemContainer.m_ItemId.CompareTo(m_TrayDataController.m_ScrollItemController.GetSelectedComponent().m_ItemId) == 0;
			}
			bool isChallenge = m_ChallengeItemIds.Exists(x => itemContainer != null && x.CompareTo(itemContainer.m_ItemId) == 0 );
			if (!isSelected)
			{
				if (isChallenge){
					ScrollToItemContainer(itemContainer);
				}else{
					// Indexing [0] relies on ShouldAutoSnapToChallenge having required a non-empty
					// list.
					m_TrayDataController.m_ScrollItemController.ScrollTo(SCROLL_TO_SPEED, m_ChallengeItemIds[0], true);
                }
				
			}
		}else if(toNearest || itemContainer == null)
			m_TrayDataController.m_ScrollItemController.ScrollToNearest();
		else
			ScrollToItemContainer(itemContainer);
	}
	
	private bool ShouldAutoSnapToChallenge()
	{
		bool hasChallenges = m_ChallengeItemIds.Count > 0;
		return m_SnapToChallengeItem && RecipeManager.Instance.Recipe.IsFirstTimeUserExperience && hasChallenges;
	}
}
