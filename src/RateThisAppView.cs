/*
 * A view that, on Awake, hides the star rating container and moves the message to the configured
 * position; opening and closing defer to View.
 */
using UnityEngine;

public class RateThisAppView : View
{
    [SerializeField]
    protected GameObject m_StarsContainer;

    [SerializeField]
    protected GameObject m_Message;

    [SerializeField]
    protected UIButton m_RemindLater;

    [SerializeField]
    protected Vector3 NewPosition = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        // m_Message is moved only when a stars container is assigned, and it must then be assigned
        // too.
        if (m_StarsContainer != null)
        {
            m_StarsContainer.gameObject.SetActive(false);
            m_Message.transform.position = NewPosition;
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();
    }
}
