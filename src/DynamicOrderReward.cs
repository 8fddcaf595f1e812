/*
 * Holds one unlockable reward whose unlocked flag is persisted through SaveManager under a key
 * built from the reward name. The constructor loads the flag with a default of false, and Unlock
 * writes it.
 */
using UnityEngine;

/// <summary>
/// The dynamic order reward holds the information for a possible reward and its status of being unlocked or not.
/// </summary>
public class DynamicOrderReward
{
    private const string REWARD_SAVE_KEY = "REWARD_{0}"; 

    protected string m_RewardName;
    protected string m_RewardCategory;
    protected string m_IconPath;
    protected bool m_IsUnlocked;

    public DynamicOrderReward(string rewardName, string rewardCategory, string iconPath)
    {
        m_RewardName = rewardName;
        m_RewardCategory = rewardCategory;
        m_IconPath = iconPath;
        m_IsUnlocked = SaveManager.Instance.Load(string.Format(REWARD_SAVE_KEY, rewardName), false);
    }

    public string RewardName
    {
        get { return m_RewardName; }
    }

    public string RewardCategory
    {
        get { return m_RewardCategory; }
    }

    public string IconPath
    {
        get { return m_IconPath; }
    }

    public bool IsUnlocked
    {
        get { return m_IsUnlocked; }
    }

    public void Unlock(bool unlock = true)
    {
        // Unlock(false) relocks and also saves; TemporaryUnlock changes only the in-memory flag,
        // so a newly constructed reward reloads the saved value.
        SaveManager.Instance.Save(string.Format(REWARD_SAVE_KEY, m_RewardName), unlock);
        m_IsUnlocked = unlock; 
    }

    public void TemporaryUnlock()
    {
        m_IsUnlocked = true;
    }
}
