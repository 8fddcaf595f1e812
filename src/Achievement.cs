/*
 * Builds one achievement from an XML element, with its name, unlocking achievement, repeat flag,
 * requirement objects and reward entries. Parsing runs first, because the saved completed and
 * locked flags are then read under keys built from the name. A saved value overrides the default
 * taken from the XML. Callers mark requirements with SetRequirementCompleted and check
 * AreAllRequirementsMet. Setting IsCompleted saves the flag and reports it to AchievementManager,
 * while requirement progress stays in memory only.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;

public class Achievement
{
	protected const string NAME_GENERIC_ATTRIBUTE		= "name";
	protected const string TYPE_GENERIC_ATTRIBUTE		= "type";
	protected const string CLASS_TYPE_GENERIC_ATTRIBUTE	= "classType";
	protected const string UNLOCKED_BY_ATTRIBUTE		= "unlockedBy";
	protected const string IS_REPEATABLE_ATTRIBUTE		= "isRepeatable";

	protected const string REQUIREMENT_ELEMENT	= "Requirement";
	protected const string REWARD_ELEMENT		= "Reward";

	/// <summary>
	/// Save keys embed the achievement name, so the name "Win" gives "ACHIEVEMENT_COMPLETED_Win",
	/// and two achievements sharing a name share saved state.
	/// </summary>
	protected const string SAVE_MANAGER_IS_COMPLETED_KEY	= "ACHIEVEMENT_COMPLETED_{0}";
	protected const string SAVE_MANAGER_IS_LOCKED_KEY		= "ACHIEVEMENT_LOCKED_{0}";
	protected const string REWARD_ICON_PATH_ATTRIBUTE		= "iconPath";
	protected const string REWARD_NAME_ATTTRIBUTE			= "rewardName";

	public struct sReward
	{
		public string m_RewardName;
		public string m_IconPath;

		public sReward( string rewardName, string iconPath = "" )
		{
			m_RewardName= rewardName;
			m_IconPath	= iconPath;
		}
	}

	protected bool	m_IsLocked		= false;
	protected bool	m_IsCompleted	= false;
	protected bool	m_IsRepeatable	= false;
	protected string	m_Name			= string.Empty;
	protected string	m_UnlockedBy	= string.Empty;

	protected List< AchievementRequirement >	m_Requirements	= new List< AchievementRequirement >();
	protected List< sReward >					m_Rewards		= new List<sReward>();

	//
	//	Public
	//
	public Achievement( SecurityElement achievementElement )
	{
		// Attributes must load before the save lookups below, since the keys need m_Name and the
		// locked default comes from m_UnlockedBy.
		LoadAchievementAttributes( achievementElement );
		LoadAchievementComponents( achievementElement );
		
		// Keys are registered as encrypted only when the manager's flag is set, and before the
		// loads that use the same key strings.
		if( AchievementManager.m_UseEncryptionSaving )
		{
			SaveManager.Instance.AddEncryptedKey( string.Format( SAVE_MANAGER_IS_COMPLETED_KEY, m_Name ) );
			SaveManager.Instance.AddEncryptedKey( string.Format( SAVE_MANAGER_IS_LOCKED_KEY, m_Name ) );
		}
		
		// Completed falls back to false when nothing is saved, and locked falls back to the
		// XML-derived value, so an achievement with unlockedBy starts locked.
		m_IsCompleted = SaveManager.Instance.Load( string.Format( SAVE_MANAGER_IS_COMPLETED_KEY, m_Name ), false );
		m_IsLocked = SaveManager.Instance.Load( string.Format( SAVE_MANAGER_IS_LOCKED_KEY, m_Name ), m_IsLocked );

	}//end constructor

	#region Public Accessors

	public string Name
	{
		get { return m_Name; }
	}
	
	public string UnlockedBy
	{
		get { return m_UnlockedBy; }
	}

	public bool IsCompleted
	{
		get { return m_IsCompleted; }
		// Only a real change saves and notifies the manager, and the new state is passed on
		// whether true or false.
		set
		{
			// If the bool complete is true, then we also unlock the achievement
			if( m_IsCompleted != value )
			{
				m_IsCompleted = value;
				SaveManager.Instance.Save( string.Format( SAVE_MANAGER_IS_COMPLETED_KEY, m_Name ), m_IsCompleted );
				AchievementManager.Instance.UnlockAchievement( m_Name, m_IsCompleted );
			}
		}
	}

	public bool IsLocked
	{
		get { return m_IsLocked; }
		set
		{
			// Unlike IsCompleted, changing the lock only saves and does not notify the manager.
			if( m_IsLocked != value )
			{
				m_IsLocked = value;
				SaveManager.Instance.Save( string.Format( SAVE_MANAGER_IS_LOCKED_KEY, m_Name ), m_IsLocked );
			}
		}
	}

	public bool IsRepeatable
	{
		get { return m_IsRepeatable; }
	}

	/// <summary>
	/// Callers cannot add or remove entries, but the requirement objects stay mutable through their
	/// IsCompleted setter.
	/// </summary>
	public IList< AchievementRequirement > Requirements
	{
		get { return m_Requirements.AsReadOnly(); }
	}
	
	public IList< sReward > Rewards
	{
		get { return m_Rewards.AsReadOnly(); }
	}	

	/// <summary>
	/// An achievement with no requirements counts as met.
	/// </summary>
	public bool AreAllRequirementsMet()
	{
		foreach( AchievementRequirement requirement in m_Requirements )
		{
			if( !requirement.IsCompleted )
				return false;
		}

		return true;
	}
	
	/// <summary>
	/// Both Value and Type must equal the arguments, using ordinal comparison, so id "Boss1" with
	/// type "kill" misses a "collect" requirement for "Boss1".
	/// </summary>
	public bool ContainsRequirement( string id, string requirementType )
	{
		foreach( AchievementRequirement requirement in m_Requirements )
		{
			if( requirement.Value == id && requirement.Type == requirementType )
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Every match is updated, so duplicate requirements change together, and the achievement's own
	/// completed flag is left for the caller to set.
	/// </summary>
	public void SetRequirementCompleted( string id, string requirementType, bool completed )
	{
		foreach( AchievementRequirement requirement in m_Requirements )
		{
			if( requirement.Value == id && requirement.Type == requirementType )
				requirement.IsCompleted = completed;
		}
	}
	#endregion

	/// <summary>
	/// This goes through the IsCompleted setter, so the saved flag is cleared and the manager is
	/// told. The lock is kept, and requirement flags reset only in memory.
	/// </summary>
	public void Reset()
	{
		IsCompleted = false;
		
		foreach( AchievementRequirement requirement in m_Requirements )
		{
			requirement.IsCompleted = false;
		}
	}

	//
	//	Protected
	//
	protected virtual void LoadAchievementAttributes( SecurityElement achievementElement ) 
	{
		if( achievementElement != null )
		{
			if( achievementElement.Attributes.ContainsKey( NAME_GENERIC_ATTRIBUTE ) )
				m_Name = achievementElement.Attribute( NAME_GENERIC_ATTRIBUTE );
			
			if( achievementElement.Attributes.ContainsKey( UNLOCKED_BY_ATTRIBUTE ) )
				m_UnlockedBy = achievementElement.Attribute( UNLOCKED_BY_ATTRIBUTE );
			
			// Missing attributes keep the field defaults, and isRepeatable must read true or
			// false, ignoring case, or bool.Parse throws.
			if( achievementElement.Attributes.ContainsKey( IS_REPEATABLE_ATTRIBUTE ) )
				m_IsRepeatable = bool.Parse( achievementElement.Attribute( IS_REPEATABLE_ATTRIBUTE ) );
			
			m_IsLocked = !string.IsNullOrEmpty( m_UnlockedBy );
		}
	}

	protected virtual void LoadAchievementComponents( SecurityElement achievementElement ) 
	{
		if( achievementElement != null )
		{
			// Load requirements ( if any )
			
			ArrayList requirementArray = achievementElement.GetElementsByTagName( REQUIREMENT_ELEMENT );
			
			if( requirementArray != null )
			{
				foreach( SecurityElement requirementElement in requirementArray )
				{
					Type requirementClassType = Type.GetType( "AchievementRequirement" );
					
					if( requirementElement.Attributes != null && requirementElement.Attributes.ContainsKey( CLASS_TYPE_GENERIC_ATTRIBUTE ) )
					{
						// The name is resolved by Type.GetType, so an unqualified name is found
						// only in the calling assembly or mscorlib, and an unknown one is logged
						// and skipped.
						requirementClassType = Type.GetType( requirementElement.Attribute( CLASS_TYPE_GENERIC_ATTRIBUTE ) );
						
						if( requirementClassType == null )
						{
							Debug.LogError( "Requirement of type : " + requirementElement.Attribute( CLASS_TYPE_GENERIC_ATTRIBUTE ) + " could not be instantiated" );
							continue;
						}
					}
					
					// The type needs a public constructor taking the element, and a type that is
					// not an AchievementRequirement becomes null here and is dropped silently.
					AchievementRequirement instantiatedRequirement	= System.Activator.CreateInstance( requirementClassType, requirementElement ) as AchievementRequirement;
					
					if( instantiatedRequirement != null )
						m_Requirements.Add( instantiatedRequirement );
				}
			}
			
			// Load rewards ( if any )
			
			ArrayList rewardArray = achievementElement.GetElementsByTagName( REWARD_ELEMENT );
			
			if( rewardArray != null )
			{
				foreach( SecurityElement rewardElement in rewardArray )
				{
					string rewardName = string.Empty;
					string iconPath	  = string.Empty;
					
					if( rewardElement.Attributes != null )
					{
						if( rewardElement.Attributes.ContainsKey( REWARD_NAME_ATTTRIBUTE ) )
							rewardName = rewardElement.Attribute( REWARD_NAME_ATTTRIBUTE );
						
						if( rewardElement.Attributes.ContainsKey( REWARD_ICON_PATH_ATTRIBUTE ) )
							iconPath = rewardElement.Attribute( REWARD_ICON_PATH_ATTRIBUTE );
					}
					
					m_Rewards.Add( new sReward( rewardName, iconPath ) );
				}
			}
		}
	}

}//end Achievement
