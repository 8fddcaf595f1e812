/*
 * Runs the payoff step for met requirements. OnBegin builds a ribbon or a tinted gift box under
 * the context's gift anchor, then plays "Happy_gift", which plays a jingle and then shows the
 * reward. If a GiftAnimator was found, a coroutine opens the box and a second coroutine fires the
 * disappearance particles, fades and hides the anchor. Without a GiftAnimator, opening is skipped
 * and the particles are moved to fit the ribbon. Both routes finish by playing "Happy_Gift_gift2"
 * with StartEndPhase. The coroutine handles are kept in fields so OnDestroy can stop them.
 */
using System.Collections;
using UnityEngine;
using TelraTia.Extensions;

public class PayoffRequirementsSuccessState : PayoffState
{
	/// <summary>
	/// Reward and gift box positions and angles are local to the gift anchor, because
	/// SetRewardInformaiton parents the object there first.
	/// </summary>
	static readonly Vector3 REWARD_POSITION = new Vector3(133f, 112f);
	static readonly Vector3 REWARD_ANGLE = new Vector3(0f, 0f, 0f);
	static readonly Vector3 REWARD_SCALE = new Vector3(0.8f, 0.8f, 0.8f);
	static readonly Vector3 GIFT_BOX_POSITION = new Vector3(205f, 172f);
	static readonly Vector3 GIFT_BOX_ANGLE = new Vector3(0f, 0f, 3f);
	static readonly Vector3 GIFT_BOX_SCALE = new Vector3(0.75f, 0.75f, 0.75f);
	static readonly Vector3 RIBBON_PARTICLE_SCALE = new Vector3(1.5f, 2f, 1f);
	static readonly Vector3 RIBBON_PARTICLE_POSITION = new Vector3(170.7f, 172f, -95f);
	
	const string STRING_TO_REPLACE = "Reward";
	const string PREFIX_PATH = "Prefabs/Cafeteria/";
	const string RIBBON_PATH = "Ribbon";
	const string GIFT_PATH = "GiftBoxReward";
	const float GIFT_BOX_DISPLAY_TIME = 0.5f;
	const float GIFT_DISPLAY_TIME = 0.8f;
	const float RIBBON_DISPLAY_TIME = 1.25f;
	const float GIFT_FADE_TIME = 0.8f;
	const float REWARD_REVEAL_TIME = 1.2f;
	const float GIFT_BETWEEN_PARTICLE_AND_FADE_TIME = 0.5f;
	const float RIBBON_BETWEEN_PARTICLE_AND_FADE_TIME = 1f;
	
	GiftAnimator m_GiftBoxAnimation;
	
	[SerializeField]
	ParticleSystem m_GiftDisappearanceParticleSystem;
	
	StoppableCoroutine m_GiftOpenCoroutine;
	StoppableCoroutine m_ParticleCoroutine;
	GameObject m_RewardEarned;
	
	/// <summary>
	/// Stops any pending coroutine so its later steps do not touch the context after this state is
	/// destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (m_GiftOpenCoroutine != null)
		{
			m_GiftOpenCoroutine.Stop();
			m_GiftOpenCoroutine = null;
		}
		
		if (m_ParticleCoroutine != null)
		{
			m_ParticleCoroutine.Stop();
			m_ParticleCoroutine = null;
		}
	}
	
	public override void OnBegin()
	{
		// The reward is built before the animations start, so AnimateGiftBox later finds
		// m_GiftBoxAnimation already set or left null.
		SetupReward();
		
		base.OnBegin();
		// PlayJingle is hooked to Happy_gift as an event, and ShowGiftBox is Play's callback, so
		// the gift appears after that animation.
		m_PayoffContext.NorleRiaAnimation.CurrentAnimationEvent("Happy_gift", 0.2f, PlayJingle);
		m_PayoffContext.NorleRiaAnimation.Play("Happy_gift", ShowGiftBox);
	}
	
	public override string GetNextStateId()
	{
		return (string)ePayoffStateId.WANTLUNCHBOX_STATE;
	}
	
	void ShowGiftBox(System.Object param = null)
	{
		m_PayoffContext.TimeHideBubbleSFX("Happy_Gift_gift", 0f);
		m_PayoffContext.NorleRiaAnimation.Play("Happy_Gift_gift", AnimateGiftBox);
		
		if (m_PayoffContext.ThoughtBubble.IsRibbonReward())
		{
			AudioManager.Instance.PlaySFXMuteMusic("HKLUNCHBOX_IG_JINGLE_RibbonEarned");
		}
	}
	
	void AnimateGiftBox(System.Object param = null)
	{
		// m_GiftBoxAnimation is set only in SetupReward's gift branch, so null means a ribbon
		// reward or a gift prefab without a GiftAnimator.
		if (m_GiftBoxAnimation != null)
		{
			m_GiftOpenCoroutine = this.StartStoppableCoroutine(GiftToOpenWaiter());
		}
		else
		{
			// The ribbon route reuses the gift's particle system, resized and moved to cover the
			// ribbon.
			m_GiftDisappearanceParticleSystem.transform.localScale = RIBBON_PARTICLE_SCALE;
			m_GiftDisappearanceParticleSystem.transform.localPosition = RIBBON_PARTICLE_POSITION;
			m_ParticleCoroutine = this.StartStoppableCoroutine(ParticlesToEndWaiter(RIBBON_DISPLAY_TIME, RIBBON_BETWEEN_PARTICLE_AND_FADE_TIME));
		}
	}
	
	/// <summary>
	/// Waits 0.5 s of idle, then starts GiftOpen. MoveGift runs 1.2 s later no matter when
	/// GiftOpen's callback fires.
	/// </summary>
	System.Collections.IEnumerator GiftToOpenWaiter()
	{
		yield return new WaitForSeconds(GIFT_BOX_DISPLAY_TIME);
		
		m_GiftBoxAnimation.Play("GiftOpen", WaitForParticleToEnd);
		yield return new WaitForSeconds(REWARD_REVEAL_TIME);
		
		MoveGift();
	}
	
	void WaitForParticleToEnd(System.Object param = null)
	{
		m_ParticleCoroutine = this.StartStoppableCoroutine(ParticlesToEndWaiter(GIFT_DISPLAY_TIME, GIFT_BETWEEN_PARTICLE_AND_FADE_TIME));
	}
	
	System.Collections.IEnumerator ParticlesToEndWaiter(float firstPause, float secondPause)
	{
		yield return new WaitForSeconds(firstPause);
		
		m_GiftDisappearanceParticleSystem.Play();
		yield return new WaitForSeconds(secondPause);
		
		iTween.FadeTo(m_PayoffContext.GiftAnchor, 0f, GIFT_FADE_TIME);
		// Waits for whichever is longer to finish. On the gift route the threshold is 0.8 + 0.5 =
		// 1.3 s, so a 2 s particle duration waits 2 s and a 1 s duration waits the 0.8 s fade.
		yield return new WaitForSeconds(m_GiftDisappearanceParticleSystem.duration > (GIFT_FADE_TIME + secondPause) ? m_GiftDisappearanceParticleSystem.duration : GIFT_FADE_TIME);
		
		// The anchor is hidden only after the fade, so the reward does not pop out of view
		// mid-fade.
		m_PayoffContext.GiftAnchor.SetActive(false);
		
		m_PayoffContext.NorleRiaAnimation.Play("Happy_Gift_gift2", StartEndPhase);
	}
	
	void SetupReward()
	{
		GameObject anReward = null;
		
		if (m_PayoffContext.ThoughtBubble.IsRibbonReward())
		{
			anReward = Instantiate(Resources.Load(PREFIX_PATH + RIBBON_PATH)) as GameObject;
			
			SetRewardInformaiton(anReward, REWARD_POSITION, REWARD_ANGLE);
		}
		else
		{
			anReward = Instantiate(Resources.Load(PREFIX_PATH + GIFT_PATH)) as GameObject;
			
			m_GiftBoxAnimation = anReward.GetComponent<GiftAnimator>();
			
			if (m_GiftBoxAnimation != null)
			{
				m_GiftBoxAnimation.Show("GiftIdle");
				
				SpecialOrder order = RecipeManager.Instance.Recipe.CurrentSpecialOrder;
				string rewardName = order.RewardName;
				// The full reward name is stored before "Reward" is removed. For example,
				// "StarReward" becomes "Star" and looks up "GiftBoxCardStar".
				RecipeManager.m_LastRewardEarned = rewardName;
				rewardName = rewardName.Replace(STRING_TO_REPLACE, string.Empty);
				
				if (GiftSetter.GIFT_BOX_COLORS.ContainsKey("GiftBoxCard" + rewardName))
				{
					// The entry's "Bow", "Box" and "Lines" values are cast to Color and applied to
					// both sets of box parts.
					Hashtable data = GiftSetter.GIFT_BOX_COLORS["GiftBoxCard" + rewardName] as Hashtable;
					
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_BowAnchor, (Color)data["Bow"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_BoxAnchor, (Color)data["Box"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_Line1, (Color)data["Lines"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_Line2, (Color)data["Lines"]);
					
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_BowAnchor2, (Color)data["Bow"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_BoxAnchor2, (Color)data["Box"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_Line12, (Color)data["Lines"]);
					GiftSetter.ApplyColor(m_GiftBoxAnimation.m_Line22, (Color)data["Lines"]);
					
					if (order != null)
					{
						// The configuration entry named after the recipe maps reward names to a
						// value passed to UpdateReward.
						Hashtable rewards = ConfigurationManager.Instance.GetObjectValue(RecipeManager.Instance.Recipe.RecipeName) as Hashtable;
						
						if (rewards != null && rewards.ContainsKey(order.RewardName))
						{
							// Only the anchor's z changes, to -10; x and y are kept.
							m_PayoffContext.GiftAnchor.transform.position = new Vector3(m_PayoffContext.GiftAnchor.transform.position.x, m_PayoffContext.GiftAnchor.transform.position.y, -10f);
							m_RewardEarned = GiftSetter.UpdateReward(m_GiftBoxAnimation.m_InstantiateAnchors, rewards[order.RewardName].ToString(), false);
						}
					}
					
					m_PayoffContext.GiftAnchor.transform.localScale = GIFT_BOX_SCALE;
					
					foreach (GameObject instantiateAnchor in m_GiftBoxAnimation.m_InstantiateAnchors)
					{
						instantiateAnchor.transform.localScale = REWARD_SCALE;
					}
				}
			}
			
			SetRewardInformaiton(anReward, GIFT_BOX_POSITION, GIFT_BOX_ANGLE);
		}
	}
	
	/// <summary>
	/// Resets the local scale to one after reparenting, so any size comes from the anchor's scale.
	/// </summary>
	void SetRewardInformaiton(GameObject reward, Vector3 position, Vector3 angle)
	{
		if (reward != null)
		{
			reward.transform.parent = m_PayoffContext.GiftAnchor.transform;
			reward.transform.localScale = Vector3.one;
			reward.transform.localPosition = position;
			reward.transform.localEulerAngles = angle;
		}
	}
	
	void PlayJingle()
	{
		// The gift jingle plays only for gifts; ribbons get their jingle in ShowGiftBox.
		if (!m_PayoffContext.ThoughtBubble.IsRibbonReward())
		{
			m_PayoffContext.PlayJingleThenLoop("HKLUNCHBOX_IG_JINGLE_GiftEarned", "HKLUNCHBOX_IG_JINGLE_GiftEarnedLoop");
		}
	}
	
	void MoveGift()
	{
		// m_RewardEarned stays null when the recipe has no matching reward entry, and then nothing
		// is moved.
		if (m_RewardEarned != null)
		{
			m_RewardEarned.transform.localPosition = new Vector3(0f, 0f, -10f);
		}
	}
}
