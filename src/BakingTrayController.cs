/*
 * Drives a slide-out ingredient tray. On Awake it sets up the tray data and tab buttons. It tracks
 * whether the tray is opened or closed, and passes item taps, drags and drops to the listener set
 * through TrayListener. Opening and closing go through the UIPanel animation, whose completion
 * callback fixes the final state and raises the open or close event. On Start it gathers the
 * unfinished requests of the first incomplete special order that match tray items. Update pulses
 * those items on a timer, or falls back to a random item or the whole tray. Opening auto-scrolls
 * toward the first request, and any item interaction stops the pulsing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BakingTrayController : ItemManager
{
    // Event Delegates
    public event System.Action m_OnTrayCloseEvent;
    /// <summary>
    /// Raised by OnTrayOpened after the show animation, or at once by OpenTray when the panel is
    /// already showing. The close event is raised the same way.
    /// </summary>
    public event System.Action m_OnTrayOpenEvent;

    public enum eState
    {
        OPENED,
        CLOSED
    }

	// Default values
	protected const float DEFAULT_TIME_BETWEEN_PULSE = 3.0f;
	protected const float DEFAULT_MIN_START_SCROLL_SPEED_FACTOR = 0.75f;
	protected const float DEFAULT_MAX_START_SCROLL_SPEED_FACTOR = 1.5f;

	// Component
	public UIPanel m_UIPanel = null;
    public Transform m_TabAnchor = null;
    /// <summary>
    /// Its BoxCollider is enabled while the tray is closed and disabled while it is open.
    /// </summary>
    public TouchBlocker m_TouchBlocker = null;
    public AudioClip m_DropSFX = null;

    protected TabButtonGroup	m_TrayButtonGroup = null;
    /// <summary>
    /// Index of the tab whose scroll data is shown; OnTabSelected ignores a selection of this same
    /// index.
    /// </summary>
    protected int				m_SelectedTabIndex = 0;
    [SerializeField]
    protected BakingTrayDataController m_TrayDataController = null;

	/// <summary>
	/// Set from the panel's HideOnStart in Awake. OpenTray and CloseTray set it at once, and it is
	/// set again when the panel animation ends.
	/// </summary>
	protected eState			m_CurrentState = eState.OPENED;
    protected IBakingTrayListener m_TrayListener = null;

	// Pulse
	protected float m_PulseTimer = 0;
	protected float m_TimeBetweenPulse = DEFAULT_TIME_BETWEEN_PULSE;
	/// <summary>
	/// Gates the pulse timer in Update. StartRandomPulse sets it when the tray opens; it is cleared
	/// when the tray closes or StopPulsingItems runs.
	/// </summary>
	protected bool m_ShouldPulse = false;
    /// <summary>
    /// Unfinished requests for items in this tray, collected once in Start. A request is added once
    /// for each container whose id matches it.
    /// </summary>
    protected List<SpecialOrderRequest> m_Requests = new List<SpecialOrderRequest>();
    [SerializeField]
    protected BakingPulseHint m_TrayPulse = null;
    [SerializeField]
	protected bool m_ShouldRandomPulse = false;
	[SerializeField]
	protected bool m_ShouldPulseTray = false;

	// Auto scroll at the tray open [FTUE]
	[SerializeField]
    protected float m_MinScrollFactorOnStart = DEFAULT_MIN_START_SCROLL_SPEED_FACTOR;
    [SerializeField]
	protected float m_MaxScrollFactorOnStart = DEFAULT_MAX_START_SCROLL_SPEED_FACTOR;
    [SerializeField]
	protected bool m_AutoScrollOnStart = true;
    [SerializeField]
	private int m_MaximumAutoScrollOnStart = 0;
    [SerializeField]
	private int m_MinimumAutoScrollOnStart = 10;

    public BakingTrayDataController TrayDataController
    {
        get { return m_TrayDataController; }
    }

	public IBakingTrayListener TrayListener
	{
		set { m_TrayListener = value; }
	}
	
	public eState TrayState
	{
		get { return m_CurrentState; }
	}

	public TabButtonGroup TabButtons
	{
		get { return m_TrayButtonGroup; }
	}

	public bool ShouldRandomPulse
	{
		get { return m_ShouldRandomPulse; }
		set { m_ShouldRandomPulse = value; }
	}

	public bool ShouldPulseTray
	{
		get { return m_ShouldPulseTray; }
		set { m_ShouldPulseTray = value; }
	}

	public bool AutoScrollOnStart
	{
		get { return m_AutoScrollOnStart; }
		set { m_AutoScrollOnStart = value; }
	}

    protected override void Awake()
    {
        base.Awake();

        if (m_UIPanel != null)
        {
            // The panel's HideOnStart decides the starting state before InitTray hides the panel.
            m_CurrentState = m_UIPanel.m_HideOnStart ? eState.CLOSED : eState.OPENED;
            // This assignment replaces any handler the panel had, so this tray is the only
            // receiver; OnDestroy clears it.
            m_UIPanel.PanelAnimationComplete = OnPanelAnimationCompleted;
        }

		InitTray();

		// Reads the tab prefab name from the recipe step that is current when the tray wakes.
		LoadTabButtonGroup();
    }

    protected override void Start()
    {
		base.Start();

        // Keeps only requests whose RequestValue equals a tray item's id, so pulsing and
        // auto-scroll aim at items this tray holds.
        SpecialOrder specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder();
        if (specialOrder != null)
        {
            foreach (SpecialOrderRequest request in specialOrder.Requests)
            {
                if (request.IsAccomplished)
                {
                    continue;
                }

                foreach (GameObject itemContainer in m_TrayDataController.m_ScrollItemController.ItemContainers)
                {
                    if (itemContainer.GetComponent<DraggableItemContainer>().m_ItemId == request.RequestValue)
                    {
                        m_Requests.Add(request);
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
		base.OnDestroy();

		// Clearing the events and the panel callback drops references, so the panel no longer
		// calls into this object after it is destroyed.
		m_OnTrayCloseEvent = null;
		m_OnTrayOpenEvent = null;

        m_TrayButtonGroup = null;
        m_TrayDataController = null;
        m_TabAnchor = null;

        if (m_UIPanel != null)
        {
            m_UIPanel.PanelAnimationComplete = null;
            m_UIPanel = null;
        }

		m_TouchBlocker = null;
	}

	protected virtual void Update()
    {
        // While paused the timer doesn't advance, so the time spent paused doesn't count toward
        // the next pulse.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

		if (m_ShouldPulse == true)
		{
			m_PulseTimer += Time.deltaTime;
			if (m_PulseTimer >= m_TimeBetweenPulse)
			{
				// Subtracting keeps the overshoot. With 3 seconds between pulses and a timer of
				// 3.02, the timer becomes 0.02 and the next pulse comes 2.98 seconds later.
				m_PulseTimer -= m_TimeBetweenPulse;

                // Requests take priority over random and tray pulses. Other pulses are stopped
                // only when there is exactly one request, so several requests pulse together.
                if (m_Requests.Count > 0)
                {
                    foreach (SpecialOrderRequest request in m_Requests)
                    {
                        if (request != null && !request.IsAccomplished)
                        {
                            PulseItem(request.RequestValue, m_Requests.Count == 1);
                        }
                    }
                }
                else if (m_ShouldRandomPulse == true)
				{
					PulseRandomItem();
				}
				else if (m_ShouldPulseTray == true)
				{
					PulseTray();
				}
			}
		}
	}

	public virtual void InitTray()
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.InitTrayData();
			// Hides with the same arguments CloseTray uses; Awake has already set the state to
			// CLOSED.
			if (m_UIPanel != null && m_UIPanel.m_HideOnStart == true)
			{
				m_UIPanel.Hide(true, true);
			}
		}
    }

	public virtual void ToggleTray()
    {
        if (m_CurrentState == eState.OPENED)
        {
            CloseTray();
        }
        else if (m_CurrentState == eState.CLOSED)
        {
            OpenTray();
        }
    }

    public virtual void CloseTray()
    {
        if (m_CurrentState != eState.CLOSED)
        {
            StopGenericPulsing();
            // When the panel is visible, the close event is raised later by OnTrayClosed once the
            // hide animation ends; otherwise it is raised here.
            if (m_UIPanel != null && !m_UIPanel.IsHidden)
            {
                m_UIPanel.Hide(true, true);
            }
            else if (m_OnTrayCloseEvent != null)
            {
                m_OnTrayCloseEvent();
            }

            // The state changes at once, before the animation ends, so a quick second toggle
            // already sees the tray as closed.
            m_CurrentState = eState.CLOSED;

            if (m_TouchBlocker != null)
            {
                m_TouchBlocker.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

	public virtual void OpenTray()
    {
		if (m_CurrentState != eState.OPENED)
		{
			StopGenericPulsing();
			if (m_UIPanel != null && m_UIPanel.IsHidden)
			{
				m_UIPanel.Show(true, true);
			}
			else if (m_OnTrayOpenEvent != null)
			{
				m_OnTrayOpenEvent();
			}

			m_CurrentState = eState.OPENED;

			if (m_TouchBlocker != null)
			{
				m_TouchBlocker.GetComponent<BoxCollider>().enabled = false;
			}
		}

        // Runs even when the tray was already open, so every OpenTray call, a tab switch included,
        // restarts the auto-scroll.
        StartScrolling();
    }

    public virtual void SetTopItem(string itemID)
    {
        if (m_TrayDataController != null)
        {
            // Item pulses are force-stopped before the reorder. The data controller is called
            // directly, so m_ShouldPulse keeps its value.
            m_TrayDataController.StopPulsingItems(true, false, null);
            m_TrayDataController.SetTopItem(itemID);
        }
    }

    public virtual void PulseRandomItem()
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.PulseRandomItem();
		}
	}

    public virtual void PulseItem(string itemID, bool stopOthers = true)
    {
        if (m_TrayDataController != null)
        {
            m_TrayDataController.PulseItem(itemID, stopOthers);
        }
    }

	public virtual void StopPulsingItems(bool forceStop = false, bool tapInput = false, ItemContainer itemContainer = null)
	{
		if (m_TrayDataController != null)
		{
			if (itemContainer != null)
			{
				m_TrayDataController.StopPulsingItems(forceStop, tapInput, itemContainer.Item);
			}
			else
			{
				m_TrayDataController.StopPulsingItems(forceStop, tapInput, null);
			}
		}
		// Clearing this stops the Update timer, so no further pulse fires until the tray opens
		// again and StartRandomPulse runs.
		m_ShouldPulse = false;
	}

	public virtual void StopGenericPulsing()
	{
		if (m_ShouldRandomPulse == true)
		{
			// The random flag is cleared for good. The tray flag stays set and only the running
			// tray pulse stops, so Update can pulse the tray again.
			m_ShouldRandomPulse = false;
		}

		if (m_ShouldPulseTray == true && m_TrayPulse != null)
		{
			m_TrayPulse.StopPulsing(true, false, null);
        }
    }

	public virtual void PulseTray()
	{
		if (m_TrayPulse != null)
		{
			m_TrayPulse.StartPulsing(false, false);
        }
    }

	// Highlight the selected item
	public virtual void HighlightItem(string itemID)
	{
		if (m_TrayDataController != null)
		{
			m_TrayDataController.HighlightItem(itemID);
		}
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

		if (subject is ToggleButtonGroup)
		{
            // The tab group passes the selected index as the notification argument.
            OnTabSelected((int)args);
        }
    }

	protected virtual void StartScrolling()
	{
		if (m_AutoScrollOnStart == true)
		{
			// With 8 items and a maximum of zero, at most 7 items are scrolled past. With a
			// minimum of 10, the start lies min(10, 7) = 7 items before the target.
			int maxItemToScroll = (m_MaximumAutoScrollOnStart == 0) ? ((m_TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList.Count - 1)) : m_MaximumAutoScrollOnStart;
            int indexToReach = 0;

            if (m_Requests != null)
            {
                if (m_Requests.Count > 0)
                {
                    // The first request's item becomes the target; with no requests the target is
                    // index 0.
                    indexToReach = m_TrayDataController.m_ScrollItemController.ScrollData.GetIndex(m_Requests[0].RequestValue);
                }
            }

			// Continuing the example, target 2 gives offset 2 - 7 = -5, which
			// ScrollToIndexFromOffset wraps to start index 3.
			ScrollToIndexFromOffset(indexToReach, (indexToReach - Mathf.Min(m_MinimumAutoScrollOnStart, maxItemToScroll)));
		}
	}

	protected virtual void ScrollToIndexFromOffset(int itemIndex, int offset)
	{
		// Wrapping the offset into the list range turns a negative offset into a start index:
		// with count 8 and offset -5, the start index is 3.
		int itemCount = m_TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList.Count;
		if (itemCount == 0)
		{
			return;
		}
		int beginIndex = ((offset % itemCount) + itemCount) % itemCount;
		// The list jumps to the start index first, and ScrollTo then animates from there to the
		// target.
		m_TrayDataController.m_ScrollItemController.SnapToItem(beginIndex);

		float scrollVelocity = CalculateScrollVelocity(beginIndex, itemIndex);
        m_TrayDataController.m_ScrollItemController.ScrollTo(scrollVelocity, itemIndex, false, false);
	}

    protected virtual float CalculateScrollVelocity(int currentIndex, int indexToReach)
    {
        // Speed grows with index distance. From index 3 to 2 of 8 items the factor is 1/8, so with
        // the default factors the velocity is ScrollVelocity × Lerp(0.75, 1.5, 0.125) = 0.84375 ×
        // ScrollVelocity.
        float factor = (float)Mathf.Abs(indexToReach - currentIndex) / (float)m_TrayDataController.m_ScrollItemController.ScrollData.m_ComponentList.Count;
        return m_TrayDataController.m_ScrollItemController.ScrollVelocity * Mathf.Lerp(m_MinScrollFactorOnStart, m_MaxScrollFactorOnStart, factor);
    }

	protected virtual void StartRandomPulse()
	{
		// Resetting the timer makes the first pulse come a full interval after the tray opens.
		m_PulseTimer = 0;
		m_ShouldPulse = true;
	}

	protected override void OnItemTouchTap(ItemContainer itemContainer)
    {
        base.OnItemTouchTap(itemContainer);

        // With no requests, a tap ends random or tray pulsing by stopping the timer. With
        // requests, the timer stops only when a listener is set.
        if (m_Requests.Count == 0)
        {
            if (m_ShouldRandomPulse == true || m_ShouldPulseTray == true)
            {
                StopPulsingItems();
            }
        }

		if (m_TrayListener != null)
		{
            AudioManager.Instance.PlaySFX(m_DropSFX);
            // The sound, highlight and forwarding happen only when a listener is set. tapInput
            // true tells the data controller that this stop came from a tap.
            m_TrayDataController.HighlightItem(itemContainer.m_ItemId);
			m_TrayListener.OnItemTouchTap(itemContainer);
			StopPulsingItems(false, true, itemContainer);
		}

		StopGenericPulsing();
    }

	protected override void OnItemTouchDrag(ItemContainer itemContainer)
	{
		base.OnItemTouchDrag(itemContainer);

		if (m_TrayDataController != null)
		{
			// Clipping is refreshed on the dragged item's object before the listener sees the
			// drag.
			m_TrayDataController.RefreshAssetClipping(itemContainer.gameObject, false);
		}

        if (m_TrayListener != null)
        {
            m_TrayListener.OnItemTouchDrag(itemContainer);
			StopPulsingItems(false, false, itemContainer);
		}

        StopGenericPulsing();
	}

	protected override void OnItemTouchDrop(ItemContainer itemContainer)
    {
        base.OnItemTouchDrop(itemContainer);

		if (m_TrayListener != null)
		{
            // A drop plays the same sound and highlight as a tap, but stops pulses with tapInput
            // false.
            AudioManager.Instance.PlaySFX(m_DropSFX);
            m_TrayDataController.HighlightItem(itemContainer.m_ItemId);
			m_TrayListener.OnItemTouchDrop(itemContainer);
			StopPulsingItems(false, false, itemContainer);
		}

		StopGenericPulsing();
	}

    // Button system 
	protected void SelectTab (int tabIndex)
	{
        if (m_TrayButtonGroup != null)
		{
			m_TrayButtonGroup.SetActiveButton(tabIndex);
		}

		// The tab's scroll data is swapped in before OpenTray runs its auto-scroll.
		m_TrayDataController.SetScrollData(tabIndex);

		OpenTray();

        m_SelectedTabIndex = tabIndex;
    }

    protected virtual void OnPanelAnimationCompleted(bool isHidden)
    {
        // The animation's result overrides the state OpenTray or CloseTray set, so the final state
        // matches whether the panel ended hidden.
        m_CurrentState = isHidden ? eState.CLOSED : eState.OPENED;

        switch (m_CurrentState)
        {
            case eState.OPENED:
                OnTrayOpened();
                break;
            case eState.CLOSED:
                OnTrayClosed();
                break;
        }
    }

    protected virtual void OnTrayOpened()
    {
		if (m_OnTrayOpenEvent != null)
        {
            m_OnTrayOpenEvent();
        }

        // Pulsing restarts unless requests were collected and no incomplete special order remains.
        if (SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder() != null || m_Requests.Count == 0)
        {
            StartRandomPulse();
        }
    }

    protected virtual void OnTrayClosed()
    {
		if (m_OnTrayCloseEvent != null)
        {
            m_OnTrayCloseEvent();
        }

		// Stops the timer, but pulses already running on items aren't stopped here.
		m_ShouldPulse = false;
	}

    protected virtual void UnloadTabs()
    {
        if (m_TrayButtonGroup != null)
        {
            Destroy(m_TrayButtonGroup.gameObject);
            m_TrayButtonGroup = null;
        }

        // The index goes back to 0, matching the first button that LoadTabButtonGroup activates.
        m_SelectedTabIndex = 0;
    }

    protected virtual void LoadTabButtonGroup()
    {
        BakingTrayData trayData = RecipeManager.Instance.GetCurrentRecipeStep().BakingTrayData;

        if (trayData != null && string.IsNullOrEmpty(trayData.TrayTabsPrefabName) == false)
        {
            // A group exists only when the current step's tray data names a tabs prefab. Otherwise
            // m_TrayButtonGroup stays null and SelectTab skips the buttons.
            m_TrayButtonGroup = RecipeAssetsLoader.LoadAssetItem<TabButtonGroup>(trayData.TrayTabsPrefabName, BakingTrayData.TAB_PREFAB_PATH);
            if (m_TrayButtonGroup != null)
            {
                // Parented under m_TabAnchor when it is set, or under this object otherwise, and
                // placed at the parent's origin.
                m_TrayButtonGroup.transform.parent = (m_TabAnchor != null) ? m_TabAnchor : transform;
                m_TrayButtonGroup.transform.localPosition = Vector3.zero;
                // Registering routes the group's selections to OnNotify.
                m_TrayButtonGroup.RegisterObserver(this);
                // The first tab starts active, matching the initial m_SelectedTabIndex of 0.
                m_TrayButtonGroup.SetActiveButton(0);
            }
        }
    }

    protected virtual void OnTabSelected(int tabIndex)
    {
        // Reselecting the current tab does nothing, so the tray isn't reopened or re-scrolled.
        if (m_SelectedTabIndex != tabIndex)
        {
            SelectTab(tabIndex);
        }
    }
}
