/*
 * Static helpers over the achievements in the LUNCHBOX category, where a reward item id is an
 * achievement key. They check whether an id exists or is completed, read its category (the type of
 * its first requirement) and its first reward, and set completion for one or all entries.
 * IsAllRewardsUnlocked reports whether all of them are complete. IsDefaultItem instead checks the
 * DefaultRewardItems config list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardManager : MonoBehaviour 
{
    #region Constants
    private const string REWARD = "REWARD";
    private const string REWARD_CATEGORY = "LUNCHBOX";
    #endregion

    #region Support Methods

    public static bool IsDefaultItem(string itemId)
	{
		ArrayList defaultRewards = ConfigurationManager.Instance.GetObjectValue("DefaultRewardItems") as ArrayList;
		return defaultRewards != null && defaultRewards.Contains(itemId);
	}

	public static bool IsAchievementComplete(string itemId)
	{
		var achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);
		// IsAchievement is tested first so the indexer is only reached for known ids; an unknown
		// id yields false.
		return (IsAchievement(itemId) && achievements[itemId].IsCompleted);
	}

	public static string GetCategory(string itemId)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);
		
		// An unknown id gives an empty string; a known one reads its first requirement, so it
		// needs at least one requirement.
		return IsAchievement(itemId) ? achievements[itemId].Requirements[0].Type : string.Empty;
	}
	
	public static bool IsAchievement(string itemId)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);
		return achievements.ContainsKey(itemId);
	}

	public static Achievement.sReward GetReward(string itemId)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);

        // An unknown id gives a default sReward rather than failing.
        return (IsAchievement(itemId)) ? achievements[itemId].Rewards[0] : new Achievement.sReward();
	}

	public static void SetAchievementComplete(string name, bool complete = true)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);

		// Names not in the category are ignored.
		if (IsAchievement(name))
		{		
			achievements[name].IsCompleted = complete;
		}
	}

	public static Achievement GetAchievement(string achievementId)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);

		foreach (KeyValuePair<string,Achievement> achievement in achievements)
		{
			if (achievement.Key == achievementId)
			{
				return achievement.Value;
			}
		}
		// A linear scan over the keys; null when nothing matches.
		return null;
	}

	public static void UpdateAllRewards(bool isComplete)
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);
		foreach (KeyValuePair<string, Achievement> achievement in achievements)
		{
			achievement.Value.IsCompleted = isComplete;
		}
	}

	public static bool IsAllRewardsUnlocked()
	{
		SortedDictionary<string, Achievement> achievements = AchievementManager.Instance.GetAchievements(REWARD_CATEGORY);
		foreach (KeyValuePair<string, Achievement> achievement in achievements)
		{
			if (!achievement.Value.IsCompleted)
			{
				return false;
			}
		}
		// An empty category also returns true.
		return true;
	}
	#endregion
}
