/*
 * Runs the order popup: opening it loads the recipe's current special order, refreshes which
 * requests are done, shows it through a SpecialOrderItemPause and opens the side panel. Progress
 * is broadcast to observers as ePanelAction values: Opening, then Opened when the panel reports
 * it, Closing when the OK button or the auto-close timer ends it, and Closed when the panel
 * finishes closing. Update ticks the timer every frame, so it advances only while this component
 * is updating.
 */
using UnityEngine;

/// <summary>
/// This class is for the management of the special order popup which is seen after purchasing a new special order.
/// </summary>
public class SpecialOrderScenePopup : ViewComponent
{
    public enum ePanelAction
    {
        Opening,
        Opened,
        Closing,
        Closed
    }

    protected const float AUTO_CLOSE_TIME = 3f;

    [SerializeField]
    protected SidePanel m_Panel;
    [SerializeField]
    protected UIButton m_OKButton;
    [SerializeField]
    protected SpecialOrderItemPause m_SpecialOrderItem;

    protected Timer m_AutoCloseTimer;
    protected SpecialOrder m_CurrentOrder;

    [SerializeField]
    protected bool m_AutoClose;
    [SerializeField]
    protected float m_AutoCloseTime = AUTO_CLOSE_TIME;

    public override void OnViewOpened()
    {
        base.OnViewOpened();

        // Get the custom special order.
        m_CurrentOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
        if (m_CurrentOrder != null)
        {
            // Update completion on the custom order.
            m_CurrentOrder.UpdateRequestAccomplishment();

            // Update the request display.
            m_SpecialOrderItem.UpdateItem(m_CurrentOrder, false);
        }
        else
        {
            // With no current order, observers are told Closed and the panel stays shut.
            NotifyObservers(ePanelAction.Closed);
            return;
        }

        // Show the order panel.
        ShowOrderPanel();
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (subject is UIButton && m_OKButton.IsFired(subject, args))
        {
            OnButtonPressed();
        }
        else if (subject is SidePanel && args is SidePanel.eState)
        {
            switch ((SidePanel.eState)args)
            {
                case SidePanel.eState.CLOSED:
                    OnPanelClosed();
                    break;
                case SidePanel.eState.OPENED:
                    OnPanelOpened();
                    break;
            }
        }
    }

    protected virtual void Update()
    {
        if (m_AutoCloseTimer != null)
        {
            m_AutoCloseTimer.Update();
        }
    }

    protected virtual void ShowOrderPanel()
    {
        NotifyObservers(ePanelAction.Opening);
        m_Panel.Open();
    }

    protected virtual void OnPanelOpened()
    {
        NotifyObservers(ePanelAction.Opened);

        // Start Automatic closing timer
        m_AutoCloseTimer = new Timer(m_AutoCloseTime);
        // A new timer is made for each opening and is always wired to close the panel, but it is
        // started only when m_AutoClose is set; otherwise only the OK button closes the panel.
        m_AutoCloseTimer.m_OnDone += OnTimerDone;
        if (m_AutoClose)
        {
            m_AutoCloseTimer.Start();
        }
    }

    protected virtual void OnPanelClosed()
    {
        NotifyObservers(ePanelAction.Closed);
    }

    protected virtual void CloseOrderPanel()
    {
        NotifyObservers(ePanelAction.Closing);
        if (m_AutoCloseTimer != null)
        {
            m_AutoCloseTimer.Stop();
        }
        // Disabling the OK button's collider stops it from receiving further presses once closing
        // has begun.
        m_OKButton.GetComponent<Collider>().enabled = false;
        m_Panel.Close();
    }

    protected virtual void OnButtonPressed()
    {
        CloseOrderPanel();
    }

    protected virtual void OnTimerDone()
    {
        CloseOrderPanel();
    }
}
