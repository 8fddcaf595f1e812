/*
 * Runs the reward check at the end of a recipe. On begin it shows the thought bubble for the
 * current special order, records the reward and order outcome, and plays the character's bubble
 * animation. When that animation ends, StartReveal plays one checkmark animation. The timer then
 * waits for that clip's length plus half a second and calls NextReveal, which plays the next
 * checkmark or ends the state once every checkmark has been shown. The next state is the success
 * or fail state, depending on whether all requests of the special order were accomplished.
 */
using UnityEngine;

public class PayoffRewardValidationState : PayoffState
{
	private const string CHECKMARK_ANIMATION = "GoodItem";
	private const float DELAY_BETWEENT_CHECKMARK = 0.5f;

	private Animation m_Checkmark;
	/// <summary>
	/// Number of checkmarks played so far; NextReveal compares it with the bubble's CheckmarkCount
	/// to decide when to stop.
	/// </summary>
	private int m_CheckmarkRevealed;
	/// <summary>
	/// Starts with zero duration; each reveal restarts it with the current clip length plus
	/// DELAY_BETWEENT_CHECKMARK, and it only advances through UpdateState.
	/// </summary>
	private Timer m_Timer = new Timer(0.0f);

	#region Main Methods

	public PayoffRewardValidationState()
	: base()
	{
	}

	public override void OnBegin()
	{
		// Must run before the timer is first started, or NextReveal would never be called when a
		// wait ends.
		this.SetupTimer();
		this.SetupThoughtBubble();
		// Reward, achievement and order bookkeeping happens here at the start of the state, before
		// and separately from the checkmark reveal.
		this.UpdateRequest();
		base.OnBegin();
		m_PayoffContext.TimeShowBubbleSFX("Happy_gift_bubble");
		// StartReveal is the animation's completion callback, so the first checkmark plays only
		// after the bubble animation finishes.
		m_PayoffContext.NorleRiaAnimation.Play("Happy_gift_bubble", StartReveal);
	}

	public override string GetNextStateId()
	{
		return (RecipeManager.Instance.Recipe.CurrentSpecialOrder.IsAllRequestsAccomplished)
			? ePayoffStateId.REQUIREMENTSSUCCESS_STATE
			: ePayoffStateId.REQUIREMENTSFAIL_STATE;
	}

	public override void UpdateState()
	{
		base.UpdateState();
		// Advancing the timer every frame is what eventually fires NextReveal; if UpdateState
		// stops being called, the reveal stalls.
		m_Timer.Update();
	}

	private void SetupTimer()
	{
		m_Timer.m_OnDone += new Timer.OnDone(this.NextReveal);
	}

	#endregion

	#region Support methods

	#region ThoughtBubble
	public void SetupThoughtBubble()
	{
		m_PayoffContext.ThoughtBubble.gameObject.SetActive(true);
		m_PayoffContext.ThoughtBubble.UpdateItem(RecipeManager.Instance.Recipe.CurrentSpecialOrder);
		m_PayoffContext.ThoughtBubble.SetupPayoffSequence();
		// Reparented under the anchor, with the local transform reset so the bubble sits at the
		// anchor's origin at unit scale.
		m_PayoffContext.ThoughtBubble.gameObject.transform.parent = m_PayoffContext.ThoughtBubbleAnchor.transform;
		m_PayoffContext.ThoughtBubble.gameObject.transform.localPosition = Vector3.zero;
		m_PayoffContext.ThoughtBubble.gameObject.transform.localScale = Vector3.one;
	}

	void StartReveal(object param = null)
	{
		// With no checkmarks the state ends at once and the timer is never started.
		if (m_PayoffContext.ThoughtBubble.CheckmarkCount > 0)
		{
			m_Checkmark = m_PayoffContext.ThoughtBubble.GetNextCheckmark();
			++m_CheckmarkRevealed;
			m_Checkmark.Play(CHECKMARK_ANIMATION);
			// Example: a 1.0 s GoodItem clip gives a 1.5 s wait before NextReveal runs.
			m_Timer.Start(m_Checkmark[CHECKMARK_ANIMATION].length + DELAY_BETWEENT_CHECKMARK);
		}
		else
		{
			StartEndPhase();
		}
	}


	void NextReveal()
	{
		// Example: with 3 checkmarks, the third call sees 3 == 3 and ends the state instead of
		// revealing more.
		if (m_CheckmarkRevealed == m_PayoffContext.ThoughtBubble.CheckmarkCount)
		{
			StartEndPhase();
		}
		else
		{
			StartReveal();
		}
	}
	#endregion

	private void UpdateRequest()
	{
		SpecialOrder currentSpecialOrder = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
		bool allRequestsAccomplished = currentSpecialOrder.IsAllRequestsAccomplished;
		
		System.Collections.Hashtable requestAchievementMap = ConfigurationManager.Instance.GetObjectValue(RecipeManager.Instance.Recipe.RecipeName) as System.Collections.Hashtable;
        // The config entry named after the recipe maps reward names to achievement ids, and only a
        // reward listed there updates the achievement and the saved flag.
        if(requestAchievementMap!=null && requestAchievementMap.ContainsKey(currentSpecialOrder.RewardName))
        {
			if(allRequestsAccomplished)
			{
			    RewardManager.SetAchievementComplete(requestAchievementMap[currentSpecialOrder.RewardName].ToString(), allRequestsAccomplished);
			    DynamicOrderManager.Instance.CompleteOrder(currentSpecialOrder);
			}
			
            // The outcome is saved whenever the reward is mapped, including false when some
            // requests failed.
            SaveManager.Instance.Save("LastRewardCompleted", allRequestsAccomplished);
        }

        // A ribbon reward completes the order whatever the request outcome, separately from the
        // mapped-reward branch above.
        if(m_PayoffContext.ThoughtBubble.IsRibbonReward())
		{
			DynamicOrderManager.Instance.CompleteOrder(currentSpecialOrder);
		}

		RecipeManager.Instance.m_LastSpecialOrder = currentSpecialOrder;
	}

	#endregion
}
