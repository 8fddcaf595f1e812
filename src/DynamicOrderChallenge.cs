/*
 * Holds one dynamic order challenge's settings and its completion flag. The flag is loaded from
 * saved data when the challenge is constructed and written back every time IsComplete is set. The
 * save key combines the recipe name and the challenge level.
 */
using UnityEngine;

public class DynamicOrderChallenge 
{
	/// <summary>
	/// For example, recipe "Soup" at level 2 gives the key "DYNAMIC_ORDER_Soup_CHALLENGE_2".
	/// </summary>
	private const string DYNAMIC_CHALLENGE_IS_LOCKED_KEY  = "DYNAMIC_ORDER_{0}_CHALLENGE_{1}";

	protected int m_ChallengeLevel;
	protected int m_LockedItems;
	protected bool m_IsComplete;
	protected string m_RecipeName;

	protected string m_Friend;
	protected string m_Reward;

	protected int m_Items = 1;

	public DynamicOrderChallenge(string recipeName, int challengeLevel, int numberOfItems, int numberOfLockedItems, string friend, string reward)
	{
		m_RecipeName = recipeName;
		m_ChallengeLevel = challengeLevel;
		m_Items = numberOfItems;
		m_LockedItems = numberOfLockedItems;
		m_Friend = friend;
		m_Reward = reward;

		// Only the completion flag is persisted, and it defaults to false when nothing has been
		// saved.
		m_IsComplete = SaveManager.Instance.Load(GetSaveString(), false);
	}

	public bool IsComplete
	{
		get { return m_IsComplete; }
		// Every assignment saves immediately, even when the value is unchanged.
		set
		{
			m_IsComplete = value;
			SaveManager.Instance.Save(GetSaveString(), m_IsComplete);
		}
	}

	public int ItemCount
	{
		get { return m_Items; }
	}

	public int LockedItemCount
	{
		get { return m_LockedItems; }
	}

	public string Friend
	{
		get { return m_Friend; }
	}

	public string Reward
	{
		get { return m_Reward; }
	}

	public int Level
	{
		get { return m_ChallengeLevel; }
	}

	private string GetSaveString()
	{
		return string.Format(DYNAMIC_CHALLENGE_IS_LOCKED_KEY, m_RecipeName, m_ChallengeLevel.ToString());
	}
}
