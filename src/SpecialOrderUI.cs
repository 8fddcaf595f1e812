/*
 * Drives an animated character whose thought bubble reminds the player of the current special
 * order's requests as items are added during a recipe. Each call to OnItemAdded checks the added
 * item against the request containers of the current recipe step's special order type. It then
 * moves a state machine forward through m_HelloKitty animation callbacks: entry "IN", then
 * ShowThoughtBubble, ActivateItems, ShowItems (good or wrong reaction), DelayHide, the timer,
 * HideThoughtBubble, Hide and finally OnHelloKittyHidden. m_CurrentState is set inside those
 * callbacks, and it decides whether a later item restarts the entry or only replays the reaction.
 * Update must tick m_DelayHide for the timed hide to fire.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialOrderUI : Observer
{
	#region CONSTANTS
	private static readonly Vector3 SCALE = new Vector3(1,1,1);
	/// <summary>
	/// This position and SCALE are applied in Awake after the item is reparented to
	/// m_AnchorForItems, so they are relative to that anchor.
	/// </summary>
	private static readonly Vector3 CHALLENGE_POSITION = new Vector3(-60,515,-1);
	
	const string POSITIVE_FEEDBACK_COUNTER = "POSITIVE_FEEDBACK";
	const string NEGATIVE_FEEDBACK_COUNTER = "NEGATIVE_FEEDBACK";
	
	private const float DELAY_HIDE = 0.5f;	//In seconds, delay after the challange request has been accomplished
	#endregion
	
	#region PROPERTIES
	[SerializeField]
	protected SpecialOrderItem m_SpecialOrderItem;
	public int ItemCount { get { return m_SpecialOrderItem.ShowCount; } }
	[SerializeField]
	protected bool m_ShowOrderNameUI;
	#endregion
	
	#region VARIABLES
	/// <summary>
	/// The initial value is CLOSED, so the first unaccomplished item plays the character's entry
	/// animation.
	/// </summary>
	private eReminderState m_CurrentState = eReminderState.CLOSED;
	
	//Cached variables to handle the animations
	[SerializeField]
	protected HKAnimator m_HelloKitty;
	protected string m_CurrentAnimationName;
	[SerializeField]
	private GameObject m_AnchorForItems;
	private bool m_IsRequested;   //If the item currently added is one requested by the challenge
	private RecipeStep m_CurrentRecipeStep;   //Current Recipe Step to show
	/// <summary>
	/// Fires HideThoughtBubble DELAY_HIDE seconds after a reaction ends, but only while Update
	/// keeps ticking it.
	/// </summary>
	private Timer m_DelayHide = new Timer(DELAY_HIDE);
	/// <summary>
	/// Recomputed in OnItemAdded as an AND over the matching requests; it stays true when no
	/// request matches.
	/// </summary>
	private bool m_IsAccomplished = true;	//The challenge accomplishment
	/// <summary>
	/// Set when a requested item is shown, which allows the timed hide to run once even in a
	/// first-time-user recipe.
	/// </summary>
	private bool m_AccomplishedHideFTUX;
	private LunchboxSpecialOrderRequestItem m_CurrentItem;
	/// <summary>
	/// Makes the ActivateItems call that follows PlayIntro open the bubble without playing a
	/// reaction.
	/// </summary>
	private bool m_IntroSequence;
	/// <summary>
	/// Makes sure the wrong-item sound event is registered on the animator only once for this
	/// instance.
	/// </summary>
	private bool m_BadSfxSet;
	#endregion
	
	private enum eReminderState
	{
		OPENED,
		BUBBLE_IN,
		BUBBLE_OUT,
		GOOD,
		BAD,
		RESULT_DONE,
		IDLE,
		CLOSED
	}
	
	#region MONOBEHAVIOUR
	protected virtual void Awake() 
	{
		// Fills the request containers from the first incomplete special order before the item is
		// placed under the anchor.
		Show();
		
		m_SpecialOrderItem.gameObject.transform.parent = m_AnchorForItems.transform;
		m_SpecialOrderItem.gameObject.transform.localPosition = CHALLENGE_POSITION;
		m_SpecialOrderItem.gameObject.transform.localScale = SCALE;
		m_SpecialOrderItem.m_RequestContainerSize.gameObject.SetActive(false);
		
		// The subscription is removed in OnDestroy, so the timer cannot call back into a destroyed
		// object.
		m_DelayHide.m_OnDone += HideThoughtBubble;
	}
	
	protected override void OnDestroy() 
	{
		base.OnDestroy();

		m_DelayHide.m_OnDone -= HideThoughtBubble;
	}
	
	protected virtual void Update() 
	{
		m_DelayHide.Update();
	}
	#endregion
	
	#region PUBLIC_METHODS
	public void HideImmediately()
	{
		// Resets the pose and hides the requests without changing m_CurrentState.
		m_HelloKitty.Show("IN");
		m_SpecialOrderItem.m_RequestContainerSize.gameObject.SetActive(false);
	}
	
	public void PlayIntro(int count)
	{
		// A count of zero or less does nothing, so no intro plays when there are no requests.
		if (count > 0)
		{
			EnterSfx();
			m_HelloKitty.Play("IN", ShowThoughtBubble);
			m_IntroSequence = true;
		}
	}
	
	public void OnItemAdded(string itemID, bool forceUse = false)
	{
		// A new item cancels a pending hide, so the reaction to this item is not cut short.
		if (m_DelayHide.IsStarted)
			m_DelayHide.Stop();
		
		m_IsAccomplished = true;
		m_CurrentItem = null;
		m_CurrentRecipeStep = RecipeManager.Instance.GetCurrentRecipeStep();
		// With no step or no special order type, the method returns with m_CurrentItem null and
		// m_IsAccomplished true.
		if (m_CurrentRecipeStep == null || string.IsNullOrEmpty(m_CurrentRecipeStep.SpecialOrderType))
			return;
		
		
		Dictionary<string, LunchboxSpecialOrderRequestItem> itemsById = new Dictionary<string, LunchboxSpecialOrderRequestItem>();
		// Maps request values of the step's type to their containers; two containers with the same
		// value would make Add throw.
		foreach (SpecialOrderRequestItem i in m_SpecialOrderItem.m_RequestContainers)
		{
			if (i.RequestType == m_CurrentRecipeStep.SpecialOrderType)
			{
				LunchboxSpecialOrderRequestItem lunchItem = i as LunchboxSpecialOrderRequestItem;
				itemsById.Add(i.RequestValue, lunchItem);
				// For example, with two matching requests where only one is accomplished, the
				// result is false and a reaction plays.
				m_IsAccomplished = m_IsAccomplished && lunchItem.IsAccomplished;
			}
		}
		
		// Searches all containers, whatever their type, for the first whose value equals itemID.
		// Containers visited before the match get ForceUseCheckmark false, and the match gets
		// forceUse.
		foreach (LunchboxSpecialOrderRequestItem i in m_SpecialOrderItem.m_RequestContainers)
		{
			bool isCorrect = !string.IsNullOrEmpty(i.RequestValue) && i.RequestValue.Equals(itemID);
			i.ForceUseCheckmark = forceUse && isCorrect;
			if(isCorrect)
			{
				m_CurrentItem = i;
				break;
			}
		}
		
		if (itemsById.Count == 0)
			return;
		
		// True only when the item is one of the requests of the current step's type.
		m_IsRequested = !string.IsNullOrEmpty(itemID) && itemsById.ContainsKey(itemID);
		
		if (!m_IsAccomplished)
		{
			// If CLOSED, the character enters first. If the bubble is already up (BUBBLE_IN, GOOD,
			// BAD, IDLE), only the reaction replays. In any other state, the bubble animates in
			// again.
			if (m_CurrentState == eReminderState.CLOSED)
			{
				EnterSfx();
				m_HelloKitty.Play("IN", ShowThoughtBubble);
			}
			else if (m_CurrentState == eReminderState.BUBBLE_IN || m_CurrentState == eReminderState.GOOD || m_CurrentState == eReminderState.BAD || m_CurrentState == eReminderState.IDLE)
			{
				ShowItems();
			}
			else
			{
				ShowThoughtBubble();
			}
		}
	}
	
	public void Show()
	{
		if (m_SpecialOrderItem != null)
		{
			// Uses the first incomplete order for the current recipe's name; when none is found,
			// the item keeps its old contents.
			SpecialOrder specialOrder = SpecialOrderManager.Instance.FindFirstIncompleteSpecialOrder(RecipeManager.Instance.Recipe.RecipeName);
			
			if (specialOrder != null) //Only update item if the request is incomplete.
			{
				specialOrder.UpdateRequestAccomplishment();
				m_SpecialOrderItem.UpdateItem(specialOrder, false);
			}
		}
	}
	
	public void Show(SpecialOrder specialOrder) 
	{
		if (m_SpecialOrderItem != null)
		{
			SpecialOrder so = specialOrder;
			
			if (so != null)
			{
				so.UpdateRequestAccomplishment();
				m_SpecialOrderItem.UpdateItem(so, false);
			}
		}
	}
	
	// Hides Hello Kitty UI.
	public void Hide(object param = null) 
	{
		// Keeps repeated calls, including Hide used as an animation callback, from replaying the
		// exit.
		if (m_CurrentState != eReminderState.RESULT_DONE && m_CurrentState != eReminderState.CLOSED)
		{
			m_CurrentState = eReminderState.RESULT_DONE;
			m_SpecialOrderItem.m_RequestContainerSize.gameObject.SetActive(false);
			ExitSfx();
			m_HelloKitty.Play("out", OnHelloKittyHidden);
		}
	}

	public void UpdateRequests(SpecialOrder specialOrder)
	{
		if (specialOrder != null && m_SpecialOrderItem != null)
		{
			m_SpecialOrderItem.UpdateItem(specialOrder, false);
		}
	}
	#endregion
	#region PRIVATE_METHODS
	/// <summary>
	/// From CLOSED the character enters before shaking its head; during RESULT_DONE the call is
	/// ignored.
	/// </summary>
	public void ShakeHead()
	{
		if (m_CurrentState == eReminderState.CLOSED)
		{
			EnterSfx();
			m_HelloKitty.Play("IN", DenyGift);
		}
		else if (m_CurrentState != eReminderState.RESULT_DONE)
			DenyGift();
	}
	
	private void DenyGift(object param = null)
	{
		m_CurrentState = eReminderState.OPENED;
		m_HelloKitty.Play("Head Shake", Hide);
	}
	
	private void ShowItems(object param = null)
	{
		m_HelloKitty.Show("Bubble Out");
		// A requested item gets a checkmark, stops the pulsing and plays the good reaction; any
		// other item pulses the unaccomplished requests and plays "wrongItem".
		if(m_IsRequested)
		{
			m_AccomplishedHideFTUX = true;
			
			if (m_CurrentItem != null)
				m_CurrentItem.PlayCheckMark(true);
			
			m_SpecialOrderItem.StopPulsingRequest();
			GoodSfx();
			m_HelloKitty.Play("GoodItem", DelayHide);
		}
		else
		{
			m_AccomplishedHideFTUX = false;
			m_SpecialOrderItem.PulseUnaccomplishedRequests();
			if (!m_BadSfxSet)
			{
				m_BadSfxSet = true;
				// Registers a timed event at 0.35 on "wrongItem" so BadSfx runs partway through
				// the animation, which also sets the state to BAD.
				m_HelloKitty.CurrentAnimationEvent("wrongItem", 0.35f, BadSfx);
			}
			m_HelloKitty.Play("wrongItem", DelayHide);
		}
	}
	
	private void DelayHide(object param = null)
	{
		m_CurrentState = eReminderState.IDLE;

		// In a first-time-user recipe, the bubble stays open after a wrong item until a requested
		// item has been shown.
		if (!RecipeManager.Instance.Recipe.IsFirstTimeUserExperience || m_AccomplishedHideFTUX)
		{
			m_AccomplishedHideFTUX = false;
			m_DelayHide.Start();
		}
	}
	
	private void OnHelloKittyHidden(object param = null)
	{
		m_CurrentState = eReminderState.CLOSED;
	}
	
	private void ShowThoughtBubble(object param = null)
	{
		m_CurrentState = eReminderState.OPENED;
		AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_WishBubble_Appear");
		m_HelloKitty.Play("Bubble In", ActivateItems);
	}
	
	private void HideThoughtBubble(object param = null)
	{
		m_CurrentState = eReminderState.BUBBLE_OUT;
		AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_WishBubble_Disappear");
		m_SpecialOrderItem.m_RequestContainerSize.gameObject.SetActive(false);
		m_HelloKitty.Play("Bubble Out", Hide);
	}
	
	/// <summary>
	/// The parameterless overload matches the timer's m_OnDone handler.
	/// </summary>
	private void HideThoughtBubble()
	{
		HideThoughtBubble(null);
	}
	
	private void ActivateItems(object param = null)
	{
		m_CurrentState = eReminderState.BUBBLE_IN;
		m_SpecialOrderItem.m_RequestContainerSize.gameObject.SetActive(true);
		// Refreshes the request containers from the current special order before any reaction
		// plays.
		Show();
		
		// After an intro, the reaction is skipped once and the flag is cleared.
		if (m_IntroSequence)
		{
			m_IntroSequence = false;
		}
		else
			ShowItems();
	}
	
	private void EnterSfx()
	{
		AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_SFX_HKComesIn");
	}
	
	private void GoodSfx()
	{
		// Sets GOOD; the sound plays only if the state was not already GOOD.
		if (m_CurrentState != eReminderState.GOOD)
		{
			m_CurrentState = eReminderState.GOOD;
			AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_SFX_ChallengeCheckmark");
		}
	}
	
	private void BadSfx()
	{
		if (m_CurrentState != eReminderState.BAD)
		{
			m_CurrentState = eReminderState.BAD;
			AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_SFX_ChallengeReminderIncorrect");
		}
	}
	
	private void ExitSfx()
	{
		AudioManager.Instance.PlaySFX("ChallengeReminder/HKLUNCHBOX_IG_SFX_HKGoesOut");
	}
	#endregion
}
