/*
 * Fades in completion stars for a special order's accomplished requests one after another once the
 * panel is open. It then triggers SUCCESS or CLOSE depending on whether every request was
 * accomplished. A two-second Timer, ticked in Update, drives each fade: FadeIn sets the star's
 * alpha and FadeDone advances m_Count to the next fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LunchboxSpecialOrdeScenePopup : SpecialOrderScenePopup
{
    private const float TIME_TO_FADE = 2.0f;

    private const string SUCCESS = "SUCCESS";
    private const string CLOSE = "CLOSE";

    private int m_Count;
    private int m_NumberOfRequest = 3;
    private LandanoSprite m_CurrentStar;
    private bool m_FadeStarted;
    private Timer m_FadeInTime = new Timer(TIME_TO_FADE);

    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so the timer stops calling into a destroyed
        // popup.
        m_FadeInTime.m_OnUpdate += FadeIn;
        m_FadeInTime.m_OnDone += FadeDone;

        if(FlowManager.IsInstanceNull)
        {
            NextFade();
        }
    }

    protected override void Update()
    {
        base.Update();
        if(m_Panel.m_State == SidePanel.eState.OPENED)
        {
            if(m_FadeInTime != null)
            {
                m_FadeInTime.Update();
            }

            // Starts the sequence only once, after OnViewOpened has supplied the order, and
            // refreshes accomplishment first.
            if(m_FadeStarted == false && m_CurrentOrder != null)
            {
                m_FadeStarted = true;
                m_CurrentOrder.UpdateRequestAccomplishment();
                NextFade();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_FadeInTime.Stop();
        m_FadeInTime.m_OnUpdate -= FadeIn;
        m_FadeInTime.m_OnDone -= FadeDone;
    }

    public override void OnViewOpened()
    {
        base.OnViewOpened();
        m_CurrentOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
        m_NumberOfRequest = m_CurrentOrder.Requests.Count;
    }

    private void FadeIn()
    {
        Color color = m_CurrentStar.color;
        color.a = m_FadeInTime.Ratio;
        m_CurrentStar.color = color;
    }

    private void FadeDone()
    {
        ++m_Count;
        NextFade();
    }

    private void NextFade()
    {
        // Checks the request after m_Count. An unaccomplished one advances m_Count and recurses;
        // an accomplished one fades in the star of container m_Count.
        int nextCount = m_Count + 1;
        if(nextCount < m_NumberOfRequest && nextCount < m_CurrentOrder.Requests.Count)
        {
            if(m_CurrentOrder.Requests[nextCount].IsAccomplished == false)
            {
                ++nextCount;
                ++m_Count;
                NextFade();
            }
            else
            {
                m_CurrentStar = m_SpecialOrderItem.m_RequestContainers[m_Count].m_CompletionStar;
                Color color = m_CurrentStar.color;
                color.a = 0.0f;
                m_CurrentStar.color = color;
                m_CurrentStar.gameObject.SetActive(true);
                m_FadeInTime.Start();
            }
        }
        else
        {
            // When no requests remain, the order's overall result picks the flow action.
            if(m_CurrentOrder.IsAllRequestsAccomplished)
            {
                FlowManager.Instance.TriggerAction(SUCCESS, null, null, LoadSceneMode.Additive);
            }
            else
            {
                FlowManager.Instance.TriggerAction(CLOSE, null, null, LoadSceneMode.Additive);
            }
        }
    }
}
