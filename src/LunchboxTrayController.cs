/*
 * Runs the lunchbox ingredient tray on top of the baking tray. Lists of two to four entries are
 * cloned so the tray can scroll them, and the first incomplete special order decides which item
 * pulses as the challenge. Opening the tray either auto-picks a lone item and hides the tray, or
 * duplicates, trims and re-pulses before the base opens it. Touch, drag, drop and scroll callbacks
 * all stop a pending scroll to the nearest unlocked item first. m_ChallengeItem is shared state,
 * rewritten as a side effect by both IsRequestedItem overloads and by FindRequestItem.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class LunchboxTrayController : BakingTrayController
{
    /// <summary>
    /// Speed passed to ScrollTo when snapping to the nearest unlocked item.
    /// </summary>
    public const float SCROLL_TO_SPEED = 2000f;

    private const int MINIMUM_SCROLL_ITEMS_FOR_DUPLICATION = 4;

    /// <summary>
    /// How many extra copies of the whole list DuplicateTrayItems adds; with 3 entries and the
    /// default of 2, six clones are added.
    /// </summary>
    [SerializeField]
    private int m_TrayDataDuplicationCount = 2;

    /// <summary>
    /// Handle to the pending delayed scroll, kept so a new request or any touch can stop it; at
    /// most one runs at a time.
    /// </summary>
    protected StoppableCoroutine m_ScrollToNearestUnlocked;

    /// <summary>
    /// Last matched requested item; set by both IsRequestedItem overloads and FindRequestItem, and
    /// cleared to null by FindRequestItem when nothing matches.
    /// </summary>
    private ItemContainer m_ChallengeItem;

    /// <summary>
    /// Ids of tray containers matching requests of the current step's type; it is only ever
    /// appended to, and each duplicated copy of an item adds its id again.
    /// </summary>
    protected List<string> m_ChallengeItemIds = new List<string>();

    /// <summary>
    /// Set once the list has been cloned so DuplicateTrayItems does not clone twice; cleared only
    /// when OpenTray trims the list back.
    /// </summary>
    private bool m_TrayHasBeenDuplicated;

    private ItemSelectedHover m_ItemHover;

    public override void OpenTray()
    {
        // Only LunchboxScrollData carries HideTrayOnSingleItem, so any other scroll data type
        // leaves the flag false.
        LunchboxScrollData lunchboxScrollData = m_TrayDataController.CurrentScrollData as LunchboxScrollData;
        bool hideTrayOnSingleItem = lunchboxScrollData != null && lunchboxScrollData.HideTrayOnSingleItem;
        ScrollItemController scrollItemController = m_TrayDataController.m_ScrollItemController;
        List<GameObject> itemContainers = scrollItemController.ItemContainers;
        // With exactly one item and the flag set, that item is tapped automatically and the tray
        // is deactivated, so base.OpenTray is never called on this path.
        if (itemContainers.Count == 1 && hideTrayOnSingleItem)
        {
            if (itemContainers[0] != null)
            {
                ItemContainer itemContainer = itemContainers[0].GetComponent<ItemContainer>();
                OnItemTouchTap(itemContainer);
            }

            gameObject.SetActive(false);
        }
        else
        {
            DuplicateTrayItems();
            // Counts entries beyond the duplication count plus one; zero or less means the list is
            // too short to be a duplicated list, e.g. 3 entries with the default count of 2 gives
            // 0.
            int extraItemCount = m_TrayDataController.CurrentScrollData.m_ComponentList.Count - (m_TrayDataDuplicationCount + 1);
            if (m_TrayHasBeenDuplicated && m_TrayDataController.CurrentScrollData.m_ComponentList.Count > 1 && extraItemCount <= 0)
            {
                m_TrayHasBeenDuplicated = false;
                // Walks backwards so RemoveAt does not shift entries still to be visited, and
                // stops above index 0 so exactly one entry survives; each display object is
                // destroyed along with its data item.
                for (int i = m_TrayDataController.CurrentScrollData.m_ComponentList.Count - 1; i > 0; i--)
                {
                    Destroy(m_TrayDataController.CurrentScrollData.m_ComponentList[i].m_ToBeDisplayed);
                    Destroy(m_TrayDataController.CurrentScrollData.m_ComponentList[i].gameObject);
                    m_TrayDataController.CurrentScrollData.m_ComponentList.RemoveAt(i);
                }

                // Rebuilds the scroller so it no longer refers to the destroyed entries.
                scrollItemController.ResetScrollController();
            }

            // Challenge ids and pulsing are refreshed before the base opens the tray.
            FindChallengeItemContainers();
            PulseChallengeItem();
            base.OpenTray();
        }
    }

    /// <summary>
    /// Restarts the delayed search; an earlier pending run is stopped first, so only the latest
    /// delay applies.
    /// </summary>
    public void ScrollToNearestUnlocked(float delay)
    {
        if (m_ScrollToNearestUnlocked != null)
        {
            m_ScrollToNearestUnlocked.Stop();
            m_ScrollToNearestUnlocked = null;
        }

        m_ScrollToNearestUnlocked = this.StartStoppableCoroutine(WaitThenScrollToNearestUnlocked(delay), true);
    }

    public override void InitTray()
    {
        base.InitTray();
        DuplicateTrayItems();
    }

    /// <summary>
    /// If the target holds an open request, the target moves one step to a random side so the tray
    /// does not land on it; otherwise FindRequestItem refreshes m_ChallengeItem before the base
    /// scrolls.
    /// </summary>
    protected override void ScrollToIndexFromOffset(int itemIndex, int offset)
    {
        if (IsRequestedItem(itemIndex))
        {
            // A negative roll steps left, and zero or positive steps right; e.g. target 0 with a
            // negative roll becomes -1 and wraps to the last entry.
            float randomDirection = Random.Range(-1f, 1f);
            itemIndex += ((randomDirection < 0f) ? (-1) : 1);
            int count = m_TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList.Count;
            if (itemIndex < 0)
            {
                itemIndex = count - 1;
            }
            else if (itemIndex >= count)
            {
                itemIndex = 0;
            }
        }
        else
        {
            FindRequestItem();
        }

        base.ScrollToIndexFromOffset(itemIndex, offset);
    }

    /// <summary>
    /// True when the container at index matches any unaccomplished request of the first incomplete
    /// special order, recording it in m_ChallengeItem; out-of-range indexes never match, and unlike
    /// FindRequestItem the request type is not checked.
    /// </summary>
    protected bool IsRequestedItem(int index)
    {
        SpecialOrder specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (specialOrder != null)
        {
            foreach (SpecialOrderRequest item in specialOrder.Requests)
            {
                if (item.IsAccomplished || index >= m_TrayDataController.m_ScrollItemController.ItemContainers.Count ||
                    index < 0)
                {
                    continue;
                }

                GameObject gameObject = m_TrayDataController.m_ScrollItemController.ItemContainers[index];
                if (gameObject.GetComponent<DraggableItemContainer>().m_ItemId == item.RequestValue)
                {
                    m_ChallengeItem = gameObject.GetComponent<DraggableItemContainer>();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same check for a container; false for a null container or when no special order is
    /// incomplete.
    /// </summary>
    protected bool IsRequestedItem(ItemContainer itemContainer)
    {
        var specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (itemContainer == null || specialOrder == null)
        {
            return false;
        }

        foreach (SpecialOrderRequest item in specialOrder.Requests)
        {
            if (!item.IsAccomplished && itemContainer.m_ItemId == item.RequestValue)
            {
                m_ChallengeItem = itemContainer;
                return true;
            }
        }

        return false;
    }

    protected override void OnItemTouchTap(ItemContainer itemContainer)
    {
        StopScrollingToNearestUnlocked();
        // IsRequestedItem runs first and may set m_ChallengeItem, so the null test sees the
        // updated value; tapping the requested item, or having none, stops pulsing, while tapping
        // anything else re-pulses the challenge.
        if (IsRequestedItem(itemContainer) || null == m_ChallengeItem)
        {
            StopPulsingItems(true, true, itemContainer);
        }
        else
        {
            PulseChallengeItem();
        }

        // The kebab piece switches to its small collider before the base handles the tap; the drag
        // path does the same.
        if (itemContainer != null)
        {
            KebabThreadableObject componentInChildren =
                itemContainer.GetComponentInChildren<KebabThreadableObject>();
            if (componentInChildren != null)
            {
                componentInChildren.SwitchToSmallCollider();
            }
        }

        base.OnItemTouchTap(itemContainer);
    }

    protected override void OnItemTouchDrag(ItemContainer itemContainer)
    {
        StopScrollingToNearestUnlocked();
        if (itemContainer != null)
        {
            KebabThreadableObject componentInChildren =
                itemContainer.GetComponentInChildren<KebabThreadableObject>();
            if (componentInChildren != null)
            {
                componentInChildren.SwitchToSmallCollider();
            }
        }

        base.OnItemTouchDrag(itemContainer);
    }

    protected override void OnItemTouchDrop(ItemContainer itemContainer)
    {
        StopScrollingToNearestUnlocked();
        base.OnItemTouchDrop(itemContainer);
    }

    protected override void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
    {
        StopScrollingToNearestUnlocked();
        base.OnScrollTouchBegin(scrollTouchController);
    }

    protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
    {
        StopScrollingToNearestUnlocked();
        base.OnScrollTouchMove(scrollTouchController);
    }

    /// <summary>
    /// Reuses a hover already on the container by restarting it; otherwise destroys the previously
    /// tracked hover and adds a fresh one, so only the latest hover is tracked.
    /// </summary>
    protected virtual void ItemHoverLogic(ItemContainer itemContainer)
    {
        ItemSelectedHover itemHover = itemContainer.GetComponent<ItemSelectedHover>();
        if (itemHover == null)
        {
            if (m_ItemHover != null)
            {
                Destroy(m_ItemHover);
            }

            itemHover = itemContainer.gameObject.AddComponent<ItemSelectedHover>();
        }
        else
        {
            itemHover.BeginHover();
        }

        m_ItemHover = itemHover;
    }

    /// <summary>
    /// Does nothing when no scroll is pending.
    /// </summary>
    protected void StopScrollingToNearestUnlocked()
    {
        if (m_ScrollToNearestUnlocked != null)
        {
            m_ScrollToNearestUnlocked.Stop();
            m_ScrollToNearestUnlocked = null;
        }
    }

    private void DuplicateTrayItems()
    {
        // Clones only when the list has 2 to 4 entries and has not been cloned yet; each pass
        // copies every entry and its display object, hides the display copy under its clone and
        // places the clone beside the original.
        if (!m_TrayHasBeenDuplicated && m_TrayDataController.CurrentScrollData.m_ComponentList.Count > 1 &&
            m_TrayDataController.CurrentScrollData.m_ComponentList.Count <= 4)
        {
            m_TrayHasBeenDuplicated = true;
            ScrollDataItem scrollDataItem = null;
            GameObject gameObject = null;
            for (int i = 0; i < m_TrayDataDuplicationCount; i++)
            {
                for (int j = 0; j < m_TrayDataController.CurrentScrollData.m_ComponentList.Count; j++)
                {
                    gameObject = Instantiate(m_TrayDataController.CurrentScrollData.m_ComponentList[j].m_ToBeDisplayed);
                    scrollDataItem = Instantiate(m_TrayDataController.CurrentScrollData.m_ComponentList[j].gameObject)
                        .GetComponent<ScrollDataItem>();
                    scrollDataItem.m_ToBeDisplayed = gameObject;
                    gameObject.transform.parent = scrollDataItem.transform;
                    gameObject.SetActive(false);
                    scrollDataItem.transform.parent = m_TrayDataController.CurrentScrollData.m_ComponentList[j]
                        .transform.parent;
                    // Originals gain a "0_" prefix and clones are named pass_entry_name; e.g. the
                    // second entry in the first pass gets "1_2_" plus the original's current name.
                    m_TrayDataController.CurrentScrollData.m_ComponentList[j].name = 0 + "_" +
                        m_TrayDataController.CurrentScrollData.m_ComponentList[j].name;
                    scrollDataItem.name = (i + 1) + "_" + (j + 1) + "_" +
                                          m_TrayDataController.CurrentScrollData
                                              .m_ComponentList[j].name;
                }
            }

            // The list is emptied and refilled by FeedComponentList, then the scroller is reset to
            // use the refilled list.
            m_TrayDataController.CurrentScrollData.m_ComponentList.Clear();
            m_TrayDataController.CurrentScrollData.FeedComponentList();
            m_TrayDataController.m_ScrollItemController.ResetScrollController();
        }
    }

    /// <summary>
    /// For every request of the current step's type, appends the ids of all containers carrying
    /// that item; accomplished requests are included here.
    /// </summary>
    private void FindChallengeItemContainers()
    {
        SpecialOrder specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (specialOrder != null)
        {
            string specialOrderType = RecipeManager.Instance.GetCurrentRecipeStep().SpecialOrderType;
            foreach (SpecialOrderRequest item in specialOrder.Requests)
            {
                if (!item.RequestType.Equals(specialOrderType))
                {
                    continue;
                }

                foreach (GameObject itemContainer in m_TrayDataController.m_ScrollItemController.ItemContainers)
                {
                    if (itemContainer.GetComponent<DraggableItemContainer>().m_ItemId == item.RequestValue)
                    {
                        m_ChallengeItemIds.Add(itemContainer.GetComponent<DraggableItemContainer>().m_ItemId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the container for the first unaccomplished request of the current step's type that
    /// has one in the tray; leaves m_ChallengeItem null when nothing matches or no order is
    /// incomplete.
    /// </summary>
    private void FindRequestItem()
    {
        SpecialOrder specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (specialOrder != null)
        {
            string specialOrderType = RecipeManager.Instance.GetCurrentRecipeStep().SpecialOrderType;
            foreach (SpecialOrderRequest item in specialOrder.Requests)
            {
                if (item.IsAccomplished || !item.RequestType.Equals(specialOrderType))
                {
                    continue;
                }

                foreach (GameObject itemContainer in m_TrayDataController.m_ScrollItemController.ItemContainers)
                {
                    if (itemContainer.GetComponent<DraggableItemContainer>().m_ItemId == item.RequestValue)
                    {
                        m_ChallengeItem = itemContainer.GetComponent<DraggableItemContainer>();
                        return;
                    }
                }
            }
        }

        m_ChallengeItem = null;
    }

    /// <summary>
    /// Refreshes m_ChallengeItem, then asks the base to pulse that item's id.
    /// </summary>
    private void PulseChallengeItem()
    {
        FindRequestItem();
        if (m_ChallengeItem != null)
        {
            PulseItem(m_ChallengeItem.m_ItemId, true);
        }
    }

    /// <summary>
    /// After the delay, searches right and left from the selected entry, wrapping at both ends, for
    /// the nearest entry that is a completed achievement or a default item.
    /// </summary>
    private IEnumerator WaitThenScrollToNearestUnlocked(float delay)
    {
        yield return new WaitForSeconds(delay);
        ScrollDataItem selectedComponent = m_TrayDataController.m_ScrollItemController.GetSelectedComponent();
        int nearestDataIndex = m_TrayDataController.m_ScrollItemController.GetSelectedComponentIndex();
        string itemIdRight = selectedComponent.m_ItemId;
        string itemIdLeft = selectedComponent.m_ItemId;
        bool nearestItemIsLocked =
            !(RewardManager.IsAchievementComplete(itemIdRight) || RewardManager.IsDefaultItem(itemIdRight));
        ScrollDataItem[] componentList = m_TrayDataController.m_ScrollItemController.ScrollData.ComponentList.ToArray();
        int infiniteLoopCheckRight = 0; // to prevent infinite loop if all locked 
        int dataIndex = nearestDataIndex;
        bool itemIsLocked = nearestItemIsLocked;
        // Each counter ends as the number of steps taken, capped at the list length, so an
        // all-locked list stops after one full lap.
        while (itemIsLocked && infiniteLoopCheckRight < componentList.Length)
        {
            infiniteLoopCheckRight++;
            dataIndex++;
            if (dataIndex >= componentList.Length)
            {
                dataIndex = 0;
            }

            itemIdRight = componentList[dataIndex].m_ItemId;
            itemIsLocked = !(RewardManager.IsAchievementComplete(itemIdRight) || RewardManager.IsDefaultItem(itemIdRight));
        }

        int infiniteLoopCheckLeft = 0; // to prevent infinite loop if all locked
        dataIndex = nearestDataIndex;
        itemIsLocked = nearestItemIsLocked;
        while (itemIsLocked && infiniteLoopCheckLeft < componentList.Length)
        {
            infiniteLoopCheckLeft++;
            dataIndex--;
            if (dataIndex < 0)
            {
                dataIndex = componentList.Length - 1;
            }

            itemIdLeft = componentList[dataIndex].m_ItemId;
            itemIsLocked = !(RewardManager.IsAchievementComplete(itemIdLeft) || RewardManager.IsDefaultItem(itemIdLeft));
        }

        // The side needing fewer steps wins and ties go left; e.g. with entry 1 selected, 1 and 2
        // locked and 0 and 3 unlocked, right takes 2 steps and left 1, so it scrolls to entry 0.
        if (infiniteLoopCheckRight < infiniteLoopCheckLeft)
        {
            m_TrayDataController.m_ScrollItemController.ScrollTo(SCROLL_TO_SPEED, itemIdRight, true, false);
        }
        else
        {
            m_TrayDataController.m_ScrollItemController.ScrollTo(SCROLL_TO_SPEED, itemIdLeft, true, false);
        }
    }
}
