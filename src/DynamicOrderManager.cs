/*
 * Loads dynamic-order definitions from an XML resource into item categories, rewards, friends and
 * recipes, then keeps one saved special order per recipe registered with the special order
 * manager. The lazily created singleton parses everything in its constructor, loading categories
 * and friends before the recipes that refer to them, and sets the global request cap from the
 * largest challenge. Initialize then restores each recipe's order from saved JSON or generates and
 * saves a new one. Completing an order advances that recipe's challenge, may unlock a reward and
 * replaces the order, while successful purchases refresh item lock states.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Security;
using Mono.Xml;
using System.Linq;
using TelraTia.JsonUtilities;

public class DynamicOrderManager
{
	#region Fields
	/// <summary>
	/// Resources path of the XML TextAsset, given without a file extension as Resources.Load
	/// expects.
	/// </summary>
	private const string XML_PATH = "XML/Recipes/DynamicOrders";
	
	// Dynamic Order Related Consts
	private const string DYNAMIC_ORDER_TAG = "DynamicOrders";
	/// <summary>
	/// Optional root attribute; when present its value is exposed through RecipeIconPath, otherwise
	/// that property stays empty.
	/// </summary>
	private const string DYNAMIC_ORDER_RECIPE_ICON_ATTRIBUTE = "recipeIconPath";
	private const string RECIPE_TAG = "Recipe";
	private const string NAME_ATTRIBUTE = "name";
	private const string GREYSCALE_ATTRIBUTE = "isGreyscale";
	private const string FORCE_LEVEL_1_ATTIRBUTE = "forceLevel1";

	// Item Related Consts
	private const string ITEM_PARENT_TAG = "Items";
	/// <summary>
	/// Tag used both for category definitions read by LoadItemCategories and for the name
	/// references inside a recipe's Items element.
	/// </summary>
	private const string ITEM_CATEGORY_TAG = "ItemCategory";
	private const string ITEM_CATEGORY_TYPE_TAG = "type";
	private const string ICON_PATH_ATTRIBUTE = "iconPath";
	private const string ITEM_CATEGORY_UNIQUE_ATTRIBUTE = "unique";

	// Challenge Related Consts
	private const string CHALLENGE_PARENT_TAG = "Challenges";
	private const string CHALLENGE_TAG = "Challenge";
	/// <summary>
	/// Challenge attributes; when absent, level defaults to 1, items to 1 and lockedItems to 0, and
	/// when present all three must parse as integers.
	/// </summary>
	private const string CHALLENGE_LEVEL_ATTRIBUTE = "level";
	private const string CHALLENGE_ITEMS_ATTRIBUTE = "items";
	private const string CHALLENGE_LOCKED_ITEMS_ATTRIBUTE = "lockedItems";
	private const string CHALLENGE_REWARD_ATTRIBUTE = "reward";

	// Friend Related Consts
	private const string FRIEND_PARENT_TAG = "Friends";
	private const string FRIEND_TAG = "Friend";
	/// <summary>
	/// Read as an attribute of a Challenge element, while the friend list itself comes from the
	/// Friend children of FRIEND_PARENT_TAG.
	/// </summary>
	private const string FRIEND_ATTRIBUTE = "friend";
	
	// Reward Related Consts
	private const string REWARDS_TAG = "Rewards";
	private const string REWARD_TAG = "Reward";
	/// <summary>
	/// Reward categories group Reward elements, and each reward inherits its category's name and
	/// iconPath.
	/// </summary>
	private const string REWARDS_CATEGORY_TAG = "Category";

	// Save Keys
	private const string ORDER_NAME_SAVE_KEY = "ORDER_NAME";
	/// <summary>
	/// Each save key gets the upper-cased recipe name and an underscore as a prefix, so for recipe
	/// "Soup" the order name is stored under "SOUP_ORDER_NAME".
	/// </summary>
	private const string ORDER_RECIPE_SAVE_KEY = "ORDER_RECIPE";
	private const string ORDER_REQUEST_COUNT_SAVE_KEY = "ORDER_REQUEST_COUNT";
	private const string ORDER_REWARD_KEY = "ORDER_REQUEST_COUNT";
	private const string ORDER_REQUEST_VALUE_SAVE_KEY = "CURRENTC_ORDER_REQUEST_VALUE_{0}";
	/// <summary>
	/// Per-request key templates whose {0} takes the request index, giving for example
	/// "SOUP_ORDER_REQUEST_TYPE_2" for the third request.
	/// </summary>
	private const string ORDER_REQUEST_TYPE_SAVE_KEY = "ORDER_REQUEST_TYPE_{0}";
	private const string ORDER_REQUEST_ICON_PATH_SAVE_KEY = "ORDER_REQUEST_ICON_PATH_{0}";
	private const string ORDER_REQUEST_SORT_KEY = "ORDER_REQUEST_SORT_{0}";
	private const string ORDER_REQUEST_FRIEND_KEY = "FRIEND";
	private const string ORDER_REQUEST_REWARD_KEY = "REWARD";
	/// <summary>
	/// Suffix of the single save entry holding the whole order as a JSON-encoded hashtable, for
	/// example "SOUP_DATA".
	/// </summary>
	private const string DATA = "DATA";

	/// <summary>
	/// Created on first access to Instance.
	/// </summary>
	private static DynamicOrderManager m_Instance = null;

	/// <summary>
	/// Keyed by each category's name attribute; recipes resolve their categories here, so this is
	/// filled before recipes are loaded.
	/// </summary>
	protected Dictionary<string, DynamicOrderItemCategory> m_ItemCategories = new Dictionary<string, DynamicOrderItemCategory>();
	/// <summary>
	/// Keyed by recipe name, which is also the first segment of each order name that
	/// GetOrderDetails splits apart.
	/// </summary>
	protected Dictionary<string, DynamicOrderRecipe> m_Recipes = new Dictionary<string, DynamicOrderRecipe>();
	protected Dictionary<string, DynamicOrderReward> m_Rewards = new Dictionary<string, DynamicOrderReward>();
	/// <summary>
	/// Each name here is attached to every recipe as it is loaded.
	/// </summary>
	protected List<string> m_Friends = new List<string>();
	protected string m_RecipeIconPath = string.Empty;
	private int m_MaxSpecialOrderRequests; // Keep track of what the max requests should be. Not all orders will contain this number of requests.
	#endregion

	#region Constructor
	/// <summary>
	/// Private, so construction happens only through Instance, and the XML is read once, during
	/// construction.
	/// </summary>
	private DynamicOrderManager()
	{
		LoadDynamicOrders();
	}

	/// <summary>
	/// Clears the static reference when the instance is finalized, so a later Instance access
	/// builds and loads a fresh manager.
	/// </summary>
	~DynamicOrderManager()
	{
		m_Instance = null;
	}

	/// <summary>
	/// Cleanup.
	/// </summary>
	public void OnDestroy()
	{
		// Checked first so cleanup does nothing when no store instance exists; it undoes the
		// subscription made in Initialize.
		if (!InAppStore.IsInstanceNull) 
		{
			InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSucceeded;
		}
	}
	#endregion
	
	public static DynamicOrderManager Instance
	{
		get
		{
			// The first access runs the constructor, which parses the whole XML file.
			if (m_Instance == null)
			{
				m_Instance = new DynamicOrderManager();
			}
			return m_Instance;
		}
	}

	#region Properties
	public string RecipeIconPath
	{
		get
		{
			return m_RecipeIconPath;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Run after construction, before orders are needed: it subscribes to successful purchases and,
	/// for each loaded recipe, restores the saved order or generates, saves and registers a new
	/// one.
	/// </summary>
	public void Initialize()
	{
		// Register all callbacks
		InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSucceeded;
			
		// Create new orders for all the successfully registered recipes
		foreach(string recipe in m_Recipes.Keys)
		{
			CreateNextDynamicOrder(recipe);
		}
	}

	/// <summary>
	/// Recipe and level come from the order name, the recipe records the challenge at that level, a
	/// reward named by the order and present in m_Rewards is unlocked, and the recipe's order is
	/// then regenerated, saved and swapped into the special order manager.
	/// </summary>
	public void CompleteOrder(SpecialOrder completedOrder)
	{
		// Update the challenge index of the recipe
		string recipeName;
		int orderLevel;
		GetOrderDetails(completedOrder, out recipeName, out orderLevel);
		m_Recipes[recipeName].CompleteChallenge(orderLevel);

		// See if there is a reward involved to unlock
		if (!string.IsNullOrEmpty(completedOrder.RewardName) && m_Rewards.ContainsKey(completedOrder.RewardName))
		{
			m_Rewards[completedOrder.RewardName].Unlock(true);
		}

		// Spawn the next challenge, replacing the previous order
		CreateNextDynamicOrder(recipeName, true);
	}

	/// <summary>
	/// Expects names of the form recipe_level, so "Soup_3" gives recipeName "Soup" and orderLevel
	/// 3; a name without an underscore, or with a non-numeric second segment, throws.
	/// </summary>
	private void GetOrderDetails(SpecialOrder order, out string recipeName, out int orderLevel)
	{
		// Order name is recipeName_orderLevel
		string[] orderNameSplit = order.OrderName.Split('_');
		recipeName = orderNameSplit[0];
		orderLevel = int.Parse(orderNameSplit[1]);
	}
	
	// Update the locked items
	public void UpdateLockedItemInfo()
	{
		foreach(DynamicOrderRecipe recipe in m_Recipes.Values)
		{
			// Recipes refresh their own category lock info first, then every category in
			// m_ItemCategories is refreshed directly, including categories that no recipe uses.
			recipe.UpdateItemCategoryLockInfo();
		}
		
		foreach(DynamicOrderItemCategory itemCategory in m_ItemCategories.Values)
		{
			itemCategory.UpdateLockInfo();
		}
	}
	
	/// <summary>
	/// Returns null for an unknown reward name, which IsRewardUnlocked treats as locked.
	/// </summary>
	public DynamicOrderReward GetRewardInfo(string rewardName)
	{
		if (m_Rewards.ContainsKey(rewardName))
		{
			return m_Rewards[rewardName];
		}
		return null;
	}
	
	public bool IsRewardUnlocked(string rewardName)
	{
		DynamicOrderReward reward = GetRewardInfo(rewardName);
		
		return reward != null && reward.IsUnlocked;
	}
	
	/// <summary>
	/// This lookup and the ones after it return a neutral default, an empty string or false, for an
	/// unknown category name instead of throwing.
	/// </summary>
	public string GetItemCategoryType(string categoryName)
	{
		if (m_ItemCategories.ContainsKey(categoryName))
		{
			return m_ItemCategories[categoryName].Category;
		}
		return string.Empty;
	}
	
	public string GetItemCategoryIconPath(string categoryName)
	{
		if (m_ItemCategories.ContainsKey(categoryName))
		{
			return m_ItemCategories[categoryName].IconPath;
		}
		return string.Empty;
	}
	
	public bool GetItemCategoryGreyscale(string categoryName)
	{
		if (m_ItemCategories.ContainsKey(categoryName))
		{
			return m_ItemCategories[categoryName].IsGreyScale;
		}
		return false;
	}

	public bool GetItemCategoryForceLevel1(string categoryName)
	{
		if (m_ItemCategories.ContainsKey(categoryName))
		{
			return m_ItemCategories[categoryName].ForcedLevel1;
		}
		return false;
	}

	/// <summary>
	/// Calls TemporaryUnlock, not Unlock, on each reward, so it takes a different path from the
	/// unlock that CompleteOrder performs.
	/// </summary>
	public void UnlockAllRewards()
	{
		foreach(DynamicOrderReward reward in m_Rewards.Values)
		{
			reward.TemporaryUnlock();
		}
	}

	/// <summary>
	/// Resets every recipe's challenges and calls Unlock(false) on every reward; orders already
	/// registered with the special order manager are left as they are.
	/// </summary>
	public void ResetChallenges()
	{
		foreach(DynamicOrderRecipe recipe in m_Recipes.Values)
		{
			recipe.ResetChallenges();
		}

		foreach(DynamicOrderReward reward in m_Rewards.Values)
		{
			reward.Unlock(false);
		}
	}

	/// <summary>
	/// Discards the recipe's current order and generates, saves and registers a new one, whatever
	/// is saved.
	/// </summary>
	public void ResetChallange(string recipe)
	{
		CreateNextDynamicOrder(recipe, true);
	}
	#endregion

	#region Private Methods
	#region Event Listeners
	/// <summary>
	/// Whatever the product name, every successful purchase refreshes lock state on all recipes and
	/// categories.
	/// </summary>
	private void OnPurchaseSucceeded(string productName)
	{
		UpdateLockedItemInfo();
	}
	#endregion

	#region Deserialization Methods
	private void LoadDynamicOrders()
	{
		// A missing resource logs an error and leaves all collections empty, so Initialize then
		// creates no orders.
		TextAsset xmlFile = Resources.Load(XML_PATH) as TextAsset;
		if (xmlFile == null)
		{
			Debug.LogError("**** DynamicOrderManager, LoadDynamicOrders: The path of the dynamic order XML doesn't exist.");
			return;
		}
		SecurityParser parser = new SecurityParser();
		parser.LoadXml(xmlFile.text);
		SecurityElement xmlSecurityRoot = parser.ToXml();
		// The order matters: categories and friends must exist before recipes resolve category
		// names and copy the friend list, and the request cap is final only after every recipe's
		// challenges are read.
		LoadAttributes(xmlSecurityRoot);
		LoadItemCategories(xmlSecurityRoot);
		LoadRewards(xmlSecurityRoot);
		LoadFriends(xmlSecurityRoot);
		LoadRecipes(xmlSecurityRoot);

		// Publishes the largest items+1 value seen across all challenges of all recipes as the
		// global request cap.
		SpecialOrder.MaxRequests = m_MaxSpecialOrderRequests;
	}

	private void LoadAttributes(SecurityElement root)
	{
		// Reads only the root element's own attribute; if it is missing, m_RecipeIconPath stays
		// empty.
		if (root != null && root.Attributes.ContainsKey(DYNAMIC_ORDER_RECIPE_ICON_ATTRIBUTE))
		{
			m_RecipeIconPath = root.Attribute(DYNAMIC_ORDER_RECIPE_ICON_ATTRIBUTE);
		}
	}

	private void LoadItemCategories(SecurityElement root)
	{
		ArrayList itemCategoryElementList = root.GetElementsByTagName(ITEM_CATEGORY_TAG);
		if (itemCategoryElementList != null)
		{
			foreach(SecurityElement itemCategoryElement in itemCategoryElementList)
			{
 				// Elements lacking iconPath or name are skipped; optional flags go through
 				// bool.TryParse, so a value that does not parse leaves them false.
 				if (itemCategoryElement.Attributes != null && itemCategoryElement.Attributes.ContainsKey(ICON_PATH_ATTRIBUTE) && itemCategoryElement.Attributes.ContainsKey(NAME_ATTRIBUTE))
				{
					string iconPath = itemCategoryElement.Attribute(ICON_PATH_ATTRIBUTE);
					string name = itemCategoryElement.Attribute(NAME_ATTRIBUTE);
					bool unique = false;
					string itemCategoryType = string.Empty;
					bool isGreyscale = false;
					bool forceLevel1 = false;

					// Load optional value unique
					if (itemCategoryElement.Attributes.ContainsKey(ITEM_CATEGORY_UNIQUE_ATTRIBUTE))
					{
						bool.TryParse(itemCategoryElement.Attribute(ITEM_CATEGORY_UNIQUE_ATTRIBUTE), out unique);
					}

					if(itemCategoryElement.Attributes.ContainsKey(ITEM_CATEGORY_TYPE_TAG))
					{
						itemCategoryType = itemCategoryElement.Attribute(ITEM_CATEGORY_TYPE_TAG);
					}

					if(itemCategoryElement.Attributes.ContainsKey(GREYSCALE_ATTRIBUTE))
					{
						bool.TryParse(itemCategoryElement.Attribute(GREYSCALE_ATTRIBUTE), out isGreyscale);
					}

					if(itemCategoryElement.Attributes.ContainsKey(FORCE_LEVEL_1_ATTIRBUTE))
					{
						bool.TryParse(itemCategoryElement.Attribute(FORCE_LEVEL_1_ATTIRBUTE), out forceLevel1);
					}
					
					// Get a list of all potential ignored items
					List<string> ignoredItemList = new List<string>();
					// Names from Ignore children are passed to the category, which leaves them out
					// when it builds its item list from the sprite atlas.
					ArrayList ignoreItemElementList = itemCategoryElement.GetElementsByTagName("Ignore");
					if (ignoreItemElementList != null)
					{
						foreach(SecurityElement ignoreElement in ignoreItemElementList)
						{
							if (ignoreElement.Attributes.ContainsKey(NAME_ATTRIBUTE))
							{
								ignoredItemList.Add(ignoreElement.Attribute(NAME_ATTRIBUTE));
							}
						}
					}
					
					// Save the item category
					m_ItemCategories.Add(name, new DynamicOrderItemCategory(iconPath, name, unique, itemCategoryType, ignoredItemList, isGreyscale, forceLevel1));
				}
			}
		}
	}

	private void LoadRewards(SecurityElement root)
	{
		// Rewards are optional: with no Rewards element m_Rewards stays empty, and a Category
		// counts only if it has both name and iconPath.
		SecurityElement rewardsElement = root.SearchForChildByTag(REWARDS_TAG);
		if (rewardsElement != null)
		{
			ArrayList rewardCategories = rewardsElement.GetElementsByTagName(REWARDS_CATEGORY_TAG);
			if (rewardCategories != null)
			{
				foreach(SecurityElement rewardCategory in rewardCategories)
				{
					// Make sure this element has a name and icon
					if (rewardCategory.HasAttributes(NAME_ATTRIBUTE, ICON_PATH_ATTRIBUTE))
					{
						string name = rewardCategory.Attribute(NAME_ATTRIBUTE);
						string iconPath = rewardCategory.Attribute(ICON_PATH_ATTRIBUTE);
						
						ArrayList rewardList = rewardCategory.GetElementsByTagName(REWARD_TAG);
						if (rewardList != null)
						{
							foreach(SecurityElement rewardElement in rewardList)
							{
								if (rewardElement.HasAttributes(NAME_ATTRIBUTE))
								{
									string rewardName = rewardElement.Attribute(NAME_ATTRIBUTE);
									// For example, a Category name="Hats" iconPath="Hat" holding
									// Reward name="Crown" yields reward "Crown" in category
									// "Hats"; a reward name repeated anywhere makes Dictionary.Add
									// throw.
									DynamicOrderReward reward = new DynamicOrderReward(rewardName, name, iconPath);
									m_Rewards.Add(rewardName, reward);
								}
							}
						}
					}
				}
			}
		}
	}

	private void LoadFriends(SecurityElement root)
	{
		// Friends are optional; Friend children with a name attribute are kept in document order,
		// duplicates included.
		SecurityElement friendElement = root.SearchForChildByTag(FRIEND_PARENT_TAG);
		if (friendElement != null)
		{
			ArrayList friendList = friendElement.GetElementsByTagName(FRIEND_TAG);
			if (friendList != null)
			{
				foreach(SecurityElement friendElement1 in friendList)
				{
					if (friendElement1.HasAttributes(NAME_ATTRIBUTE))
					{
						string friendName = friendElement1.Attribute(NAME_ATTRIBUTE);
						m_Friends.Add(friendName);
					}
				}
			}
		}
	}

	private void LoadRecipes(SecurityElement root)
	{
		ArrayList recipeElementList = root.GetElementsByTagName(RECIPE_TAG);
		if (recipeElementList != null)
		{
			foreach(SecurityElement recipeElement in recipeElementList)
			{
				// Add the recipe name
				if (recipeElement.Attributes != null && recipeElement.Attributes.ContainsKey(NAME_ATTRIBUTE))
				{
					// Built only for Recipe elements that have a name; items and challenges are
					// read from its Items and Challenges children, then every friend is attached.
					DynamicOrderRecipe recipe = new DynamicOrderRecipe();
					LoadRecipeItems(recipeElement, ref recipe);
					LoadRecipeChallenges(recipeElement, ref recipe);
					foreach(string friend in m_Friends)
					{
						recipe.AddFriend(friend);
					}
					// A second recipe with the same name makes Dictionary.Add throw, which ends
					// the rest of the load.
					m_Recipes.Add(recipe.Name, recipe);
				}
			}
		}
	}

	private void LoadRecipeItems(SecurityElement recipeElement, ref DynamicOrderRecipe recipe)
	{
		recipe.Name = recipeElement.Attribute(NAME_ATTRIBUTE);
		SecurityElement itemParentElement = recipeElement.SearchForChildByTag(ITEM_PARENT_TAG);
		ArrayList itemCategoryList = itemParentElement.GetElementsByTagName(ITEM_CATEGORY_TAG);
		if (itemCategoryList != null)
		{
			foreach(SecurityElement itemCategory in itemCategoryList)
			{
				if (itemCategory.Attributes != null && itemCategory.Attributes.ContainsKey(NAME_ATTRIBUTE))
				{
					// Add the item category
					string test = itemCategory.Attribute(NAME_ATTRIBUTE);
					// An unknown category name is logged and skipped, so the recipe is built from
					// its remaining categories.
					if (m_ItemCategories.ContainsKey(test))
					{
						recipe.AddCategory(m_ItemCategories[test]);
					}
					else
					{
						Debug.LogError("**** DynamicOrderManager, LoadDynamicOrders: ItemCategory " + test + " not defined.");
					}
				}
			}
		}
	}
	
	private void LoadRecipeChallenges(SecurityElement recipeElement, ref DynamicOrderRecipe recipe)
	{
		SecurityElement challengeParentElement = recipeElement.SearchForChildByTag(CHALLENGE_PARENT_TAG);
		ArrayList challengeList = challengeParentElement.GetElementsByTagName(CHALLENGE_TAG);
		if (challengeList != null)
		{
			// Add each challenge
			foreach(SecurityElement challengeElement in challengeList)
			{
				if (challengeElement.Attributes != null)
				{
					// Make sure each challenge has the required attributes
					int level = 1;
					int items = 1;
					int lockedItems = 0;
					string friend = string.Empty;
					string reward = string.Empty;

					// Load level attribute
					if (challengeElement.Attributes.ContainsKey(CHALLENGE_LEVEL_ATTRIBUTE))
					{
						// int.Parse throws on a non-numeric value, which would end the load.
						level = int.Parse(challengeElement.Attribute(CHALLENGE_LEVEL_ATTRIBUTE));
					}

					// Load items
					if (challengeElement.Attributes.ContainsKey(CHALLENGE_ITEMS_ATTRIBUTE))
					{
						items = int.Parse(challengeElement.Attribute(CHALLENGE_ITEMS_ATTRIBUTE));
					}

					// Load locked items
					if (challengeElement.Attributes.ContainsKey(CHALLENGE_LOCKED_ITEMS_ATTRIBUTE))
					{
						lockedItems = int.Parse(challengeElement.Attribute(CHALLENGE_LOCKED_ITEMS_ATTRIBUTE));
					}

					if (challengeElement.Attributes.ContainsKey(FRIEND_ATTRIBUTE))
					{
						friend = challengeElement.Attribute(FRIEND_ATTRIBUTE);
					}

					if (challengeElement.Attributes.ContainsKey(CHALLENGE_REWARD_ATTRIBUTE))
					{
						reward = challengeElement.Attribute(CHALLENGE_REWARD_ATTRIBUTE);
					}
					
					// Add one to our order request count (One additional request on top of all the requests from totalItems
					int orderSize = (items + 1);
					// Keeps a running maximum over every challenge of every recipe, so challenges
					// with items 2, 4 and 3 leave it at 5.
					m_MaxSpecialOrderRequests = orderSize > m_MaxSpecialOrderRequests ? orderSize : m_MaxSpecialOrderRequests;
					recipe.AddChallenge(level, items, lockedItems, friend, reward);
				}
			}
		}
	}
	#endregion
	
	#region Serialization Methods
	private void SaveOrder(SpecialOrder order)
	{
		// Start with the recipe name
		string orderKey = order.Recipe.ToUpper() + "_";
		
		// Encode The Dictionary
		Hashtable orderHash = new Hashtable();
		// LoadSavedOrder reads these back with a prefix built from m_Recipes[recipe].Name, so that
		// name must upper-case to the same text as order.Recipe.
		orderHash.Add(orderKey + ORDER_NAME_SAVE_KEY, order.OrderName);
		orderHash.Add(orderKey + ORDER_RECIPE_SAVE_KEY, order.Recipe);
		orderHash.Add(orderKey + ORDER_REQUEST_COUNT_SAVE_KEY, order.Requests.Count);
		orderHash.Add(orderKey + ORDER_REQUEST_FRIEND_KEY, order.Friend);
		orderHash.Add(orderKey + ORDER_REQUEST_REWARD_KEY, order.RewardName);
		
		// For each request index, type, value and icon path go under separate keys, and
		// LoadSavedOrder reads back exactly the stored request count of them.
		for(int i = 0; i < order.Requests.Count; ++i)
		{
			orderHash.Add(string.Format(orderKey + ORDER_REQUEST_TYPE_SAVE_KEY, i.ToString()), order.Requests[i].RequestType);
			orderHash.Add(string.Format(orderKey + ORDER_REQUEST_VALUE_SAVE_KEY, i.ToString()), order.Requests[i].RequestValue);
			orderHash.Add(string.Format(orderKey + ORDER_REQUEST_ICON_PATH_SAVE_KEY, i.ToString()), order.Requests[i].IconPath);
		}
		
		// Save Data
		SaveManager.Instance.Save(orderKey + DATA, LandanoJson.jsonEncode(orderHash, false, false));
	}
	
	/// <summary>
	/// When needNewRecipe is false, a saved order is reused and a new one is generated only if none
	/// loads; when true, the loaded order is removed from the special order manager and a freshly
	/// generated one replaces it, both in storage and in the manager.
	/// </summary>
	private void CreateNextDynamicOrder(string recipe, bool needNewRecipe = false)
	{
		// Create the order if needed
		SpecialOrder order = LoadSavedOrder(recipe);
		if (needNewRecipe)
		{
			// Remove it from the special order manager
			SpecialOrderManager.Instance.RemoveSpecialOrder(order);
		}

		if (order == null || needNewRecipe)
		{
			// Generating saves right away, so after a restart this same order is restored instead
			// of a new one being generated.
			order = m_Recipes[recipe].GenerateSpecialOrder();
			SaveOrder(order);
		}
		
		// Add the new order to the special order manager
		SpecialOrderManager.Instance.AddSpecialOrder(order);
	}
	
	/// <summary>
	/// Returns null when the decoded data is not a hashtable or lacks the name, recipe or request
	/// count, and CreateNextDynamicOrder then generates a new order.
	/// </summary>
	private SpecialOrder LoadSavedOrder(string recipe)
	{
		// Start with the recipe name
		string orderKey = m_Recipes[recipe].Name.ToUpper() + "_";
		
		// Get the data string
		string data = SaveManager.Instance.Load(orderKey + DATA, string.Empty);
		
		// Decode Data
		Hashtable orderHash = LandanoJson.jsonDecode(data) as Hashtable;
		
		// Create the default values first
		string name = string.Empty;
		string recipeName = string.Empty;
		int requestCount = 0;
		
		// Get the normal values
		if (orderHash != null && orderHash.Contains(orderKey + ORDER_NAME_SAVE_KEY) && orderHash.Contains(orderKey + ORDER_RECIPE_SAVE_KEY) && orderHash.Contains(orderKey + ORDER_REQUEST_COUNT_SAVE_KEY))
		{
			name = orderHash[orderKey + ORDER_NAME_SAVE_KEY].ToString();
			recipeName = orderHash[orderKey + ORDER_RECIPE_SAVE_KEY].ToString();
			// ToString followed by int.Parse reads the count whatever type the JSON decoder
			// produced for it.
			requestCount = int.Parse(orderHash[orderKey + ORDER_REQUEST_COUNT_SAVE_KEY].ToString());
		}
		else
		{
			return null;
		}
		
		// Optional values
		string friend = string.Empty;
		string rewardName = string.Empty;
		// Friend and reward are optional, so an order saved without them loads with empty strings.
		if (orderHash.Contains(orderKey + ORDER_REQUEST_FRIEND_KEY))
		{
			friend = orderHash[orderKey + ORDER_REQUEST_FRIEND_KEY].ToString();
		}

		if (orderHash.Contains(orderKey + ORDER_REQUEST_REWARD_KEY))
		{
			rewardName = orderHash[orderKey + ORDER_REQUEST_REWARD_KEY].ToString();
		}

		// Create our order
		SpecialOrder order = new SpecialOrder(name, recipeName, friend, false, new List<string>(), rewardName, 0);
		
		// Each request is rebuilt in index order from its three per-index keys.
		for(int i = 0; i < requestCount; ++i)
		{
			string orderRequestType = orderHash[string.Format(orderKey + ORDER_REQUEST_TYPE_SAVE_KEY, i.ToString())].ToString();
			string orderRequestValue = orderHash[string.Format(orderKey + ORDER_REQUEST_VALUE_SAVE_KEY, i.ToString())].ToString();
			string orderRequestIconPath = orderHash[string.Format(orderKey + ORDER_REQUEST_ICON_PATH_SAVE_KEY, i.ToString())].ToString();
			
			// Create the SpecialOrderRequest
			SpecialOrderRequest orderRequest = new SpecialOrderRequest(orderRequestType, orderRequestValue, orderRequestIconPath, 0);
			
			// Add it to the order
			order.AddRequest(orderRequest);
		}
		
		return order;
	}
	
	/// <summary>
	/// Generates an order without saving it or registering it with the special order manager.
	/// </summary>
	public SpecialOrder TestSpecialOrder(string recipe)
	{
		return m_Recipes[recipe].GenerateSpecialOrder();
	}
	#endregion
	#endregion
}
