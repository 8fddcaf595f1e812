/*
 * Builds an in-memory table of achievements from an XML text asset under Resources and answers
 * lookups on it. Loading runs once, inside the private constructor that the lazy Instance getter
 * calls on first access, so every later query sees the table filled then. The table maps each
 * category name to a SortedDictionary keyed by achievement name. Apart from the category-scoped
 * calls, every lookup walks all categories and returns on the first match. Lock state, completion
 * and reset live on the Achievement objects themselves, which this class only reads or flips.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;

using UnityEngine;

/* Implementation of XML (.net) Handling using the Mono Security DLL */
using Mono.Xml;

public class AchievementManager
{
	public static bool m_UseEncryptionSaving = true;

	// Constants
	public const string GENERIC_ACHIEVEMENT_CATEGORY = "Generic";
	private const string	XML_PATH							= "XML/Achievements";
	private const string	ACHIEVEMENT_CATEGORIES_ELEMENT		= "AchievementCategory";
	private const string	ACHIEVEMENT_ELEMENT					= "Achievement";
	private const string	NAME_GENERIC_ATTRIBUTE				= "name";
	private const string  CLASS_TYPE_GENERIC_ATTRIBUTE          = "classType";

	// Singleton Pattern
	private static AchievementManager        m_Instance				= null;

	/// <summary>
	/// The outer key is the category's name attribute and the inner key is the achievement's Name.
	/// Names only need to be unique within one category, so a name lookup across categories returns
	/// whichever match it meets first.
	/// </summary>
	private Dictionary<string, SortedDictionary<string, Achievement>> m_Achievements = new Dictionary<string, SortedDictionary<string, Achievement>>();

	private AchievementManager()
	{
		LoadAchievements();
	}

	///////////////////////////////////////
	// Singleton																									
	///////////////////////////////////////

	public static AchievementManager Instance													
	{
		// The instance is created on first read, and creating it also parses the XML.
		get
		{
			if (m_Instance == null)
				m_Instance = new AchievementManager();

			return m_Instance;
		}
	}

	/// <summary>
	/// Lets callers test for the instance without the getter creating one and triggering a load.
	/// </summary>
	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	///////////////////////////////////////
	// Properties																								
	///////////////////////////////////////

	public Dictionary<string, SortedDictionary<string, Achievement>> Achievements {																	get { return m_Achievements; }}

	~AchievementManager()
	{
		m_Instance = null;
		m_Achievements.Clear();
		m_Achievements = null;
	}

	/// <summary>
	/// Every achievement whose UnlockedBy equals the given name gets IsLocked set to the inverse of
	/// isCompleted, so passing false locks those achievements again. For example, ("Tutorial",
	/// true) unlocks every achievement gated on Tutorial in all categories.
	/// </summary>
	public void UnlockAchievement( string achievementName ,  bool isCompleted)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				if( lAchievement.UnlockedBy == achievementName)
				{
					lAchievement.IsLocked = !isCompleted;
				}		
			}
		}
	}

	/// <summary>
	/// Returns the first achievement, in name order within the category, that is neither locked nor
	/// completed. It returns null if there is none or the category is absent. Example: with A1
	/// completed, A2 locked and A3 open, A3 comes back.
	/// </summary>
	public Achievement FindNextIncompleteAchievement (string category=GENERIC_ACHIEVEMENT_CATEGORY) 
	{				
		if(m_Achievements!=null && m_Achievements.ContainsKey(category))
		{
			foreach (Achievement lAchievement in m_Achievements[category].Values)
			{
				if (!lAchievement.IsLocked && !lAchievement.IsCompleted)
				{
					return lAchievement;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Only IsRepeatable is checked, so the first repeatable achievement in name order is returned
	/// whatever its lock or completion state.
	/// </summary>
	public Achievement FindNextRepeatableAchievement (string category = GENERIC_ACHIEVEMENT_CATEGORY)
	{				
		if(m_Achievements!=null && m_Achievements.ContainsKey(category))
		{
			foreach (Achievement lAchievement in m_Achievements[category].Values)
			{
				if (lAchievement.IsRepeatable)
				{
					return lAchievement;
				}
			}		
		}
				
		return null;
	}

	/// <summary>
	/// Returns the live inner dictionary, so edits to it change the manager's table. An unknown
	/// category gives null.
	/// </summary>
	public virtual SortedDictionary<string, Achievement> GetAchievements (string achievementCategory = GENERIC_ACHIEVEMENT_CATEGORY)
	{
		if(m_Achievements.ContainsKey(achievementCategory))
		{
			return m_Achievements[achievementCategory];
		}

		return null;
	}

	public Achievement.sReward GetReward(string rewardID)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				foreach (Achievement.sReward lReward in lAchievement.Rewards)
				{
					if (lReward.m_RewardName == rewardID)
					{
						return lReward;
					}
				}					
			}
		}
		
		// An unmatched ID yields a freshly constructed sReward instead of null.
		return new Achievement.sReward();
	}

	public bool IsReward(string objectName)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				foreach (Achievement.sReward lReward in lAchievement.Rewards)
				{
					if (lReward.m_RewardName == objectName)
					{
						return true;
					}
				}					
			}
		}
		
		return false;	
	}

	/// <summary>
	/// Answers with the completion of the first achievement that lists the reward. A reward that no
	/// achievement lists counts as not earned.
	/// </summary>
	public bool IsRewardEarned(string rewardName)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				foreach (Achievement.sReward lReward in lAchievement.Rewards)
				{
					if (lReward.m_RewardName == rewardName)
					{
						return lAchievement.IsCompleted;
					}
				}
			}
		}

		return false;
	}

	public bool IsAchievementCompleted(string achievementName)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				if (lAchievement.Name == achievementName)
				{
					return lAchievement.IsCompleted;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// An unknown name reports false, the same answer as an unlocked achievement.
	/// </summary>
	public bool IsAchievementLocked(string achievementName)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				if (lAchievement.Name == achievementName)
				{
					return lAchievement.IsLocked;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// True only when a single achievement both carries the given name and lists the reward.
	/// </summary>
	public bool IsRewardOfAchievement(string rewardName, string achievementName)
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach (Achievement lAchievement in lDictionary.Values)
			{
				foreach (Achievement.sReward lReward in lAchievement.Rewards)
				{
					if (lReward.m_RewardName == rewardName && lAchievement.Name == achievementName)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public void ResetAchievements()
	{
		foreach (SortedDictionary<string,Achievement> lDictionary in m_Achievements.Values)
		{
			foreach(Achievement lAchievement in lDictionary.Values)
			{
				lAchievement.Reset();
			}
		}
	}

	/// <summary>
	/// An unknown key changes nothing.
	/// </summary>
	public void ResetAchievements(string dictionaryKey)
	{
		if(m_Achievements.ContainsKey(dictionaryKey))
		{
			foreach(Achievement lAchievement in m_Achievements[dictionaryKey].Values)
			{
				lAchievement.Reset();
			}
		}
	}

	/// <summary>
	/// Parses the whole asset with SecurityParser, then fills one inner dictionary per
	/// AchievementCategory element found anywhere in the tree.
	/// </summary>
	private void LoadAchievements()
	{
		// Load all the Achievement in the XML
		TextAsset lContent = Resources.Load(XML_PATH) as TextAsset;
		
		// A missing asset leaves the table empty, so every lookup answers null, false or an empty
		// reward.
		if (lContent == null)
		{
			Debug.LogError("**** AchievementManager, LoadAchievements : The path of the achievement XML doesn't exist.");
			return;
		}

		SecurityParser lSecurityParser = new SecurityParser();				// A SecurityParser
		
		lSecurityParser.LoadXml(lContent.text);								// Loads our XML

		SecurityElement lAchievements = lSecurityParser.ToXml();			// The XML parsed

		ArrayList lAchievementHolder = lAchievements.GetElementsByTagName(ACHIEVEMENT_CATEGORIES_ELEMENT); 
		
		if (lAchievementHolder != null)
		{
			foreach (SecurityElement lAchievementCategory in lAchievementHolder)
			{
				if (lAchievementCategory.Attributes == null || !lAchievementCategory.Attributes.ContainsKey(NAME_GENERIC_ATTRIBUTE))
				{
					Debug.LogError("**** AchievementManager, LoadAchievements : Each achievement category needs a name");
					// Returning here stops loading this category and every later one, while
					// keeping the categories already added.
					return;
				}

				string lCategoryName = lAchievementCategory.Attribute(NAME_GENERIC_ATTRIBUTE);

				// Dictionary.Add throws if two categories share a name.
				m_Achievements.Add(lCategoryName, new SortedDictionary<string, Achievement>());

				LoadAchievementElements (lCategoryName, lAchievementCategory.GetElementsByTagName(ACHIEVEMENT_ELEMENT));
			}
		}
	}

	private void LoadAchievementElements (string category, ArrayList achievements)
	{
		if (achievements != null)
		{
			foreach (SecurityElement lSecurityElement in achievements)
			{
				// Defaults to the type named like the element tag. A classType attribute overrides
				// it with any type name that Type.GetType can resolve.
				Type   lCurrentType = Type.GetType(ACHIEVEMENT_ELEMENT);

				if(lSecurityElement.Attributes != null && lSecurityElement.Attributes.ContainsKey(CLASS_TYPE_GENERIC_ATTRIBUTE))
				{
					lCurrentType = Type.GetType(lSecurityElement.Attribute(CLASS_TYPE_GENERIC_ATTRIBUTE));
					if(lCurrentType == null)
					{
						UnityEngine.Debug.LogError("Achievement of type : " + lSecurityElement.Attribute(CLASS_TYPE_GENERIC_ATTRIBUTE) + " could not be instantiated");
						continue;
					}
				}

				// The chosen type needs a public constructor taking a SecurityElement, which
				// receives this XML element. The result is cast to Achievement.
				Achievement lAchievement = Activator.CreateInstance(lCurrentType, lSecurityElement) as Achievement;
			
				// When a name repeats within a category, the first achievement is kept and this
				// one is skipped.
				if( m_Achievements[category].ContainsKey(lAchievement.Name) )
				{
					Debug.LogError("**** AchievementManager, LoadAchievementElements: Two achievements have the same name : " + lAchievement.Name );
					continue;
				}

				m_Achievements[category].Add(lAchievement.Name, lAchievement);
			}
		}
	}
}
