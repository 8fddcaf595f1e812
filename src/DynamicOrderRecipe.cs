/*
 * Builds randomized special orders for one recipe from its item categories and its ordered
 * challenge list. GenerateSpecialOrder picks the first incomplete challenge and copies the
 * category list into a usable pool for that call. It then adds the recipe request and draws locked
 * items before unlocked ones through GetNewRequest, GetItem and GetRandomCategory, which shrink
 * that shared pool as categories are used up. Challenges are kept in the order AddChallenge is
 * called, and both CompleteChallenge and the order id index that list rather than a challenge's
 * Level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The DynamicOrderRecipe contains a recipes challenge information which is used to generate random special orders.
/// </summary>
public class DynamicOrderRecipe
{
    protected string m_Name;
    protected List<DynamicOrderItemCategory> m_ItemCategories = new List<DynamicOrderItemCategory>();
    /// <summary>
    /// Working copy rebuilt at the start of every GenerateSpecialOrder call; GetItem removes
    /// categories from it, so it reflects only the order currently being generated.
    /// </summary>
    protected List<DynamicOrderItemCategory> m_UsableItemCategories = new List<DynamicOrderItemCategory>();
    protected List<string> m_Friends = new List<string>();
    protected List<DynamicOrderChallenge> m_Challenges = new List<DynamicOrderChallenge>();

    public string Name {
        get { return m_Name; }
        set { m_Name = value; }
    }

    public void UpdateItemCategoryLockInfo()
    {
        foreach (DynamicOrderItemCategory category in m_ItemCategories)
        {
            category.UpdateLockInfo();
        }
    }

    public void AddCategory(DynamicOrderItemCategory category)
    {
        // Duplicates are ignored, so each category appears once and keeps a stable list position,
        // which GetNewRequest uses as the request sort key.
        if (!m_ItemCategories.Contains(category)) { m_ItemCategories.Add(category); }
    }

    public void CompleteChallenge(int challengeLevel)
    {
        // challengeLevel is a list index, not the challenge's Level value; an index at or past the
        // count is ignored.
        if (challengeLevel < m_Challenges.Count) { m_Challenges[challengeLevel].IsComplete = true; }
    }

    public void ResetChallenges()
    {
        foreach (DynamicOrderChallenge challenge in m_Challenges) { challenge.IsComplete = false; }
    }

    public void AddChallenge(int challengeLevel, int numberOfItems, int numberOfLockedItems, string friend, string reward)
    {
        DynamicOrderChallenge newChallenge = new DynamicOrderChallenge(m_Name, challengeLevel, numberOfItems, numberOfLockedItems, friend, reward);
        m_Challenges.Add(newChallenge);
    }

    public void AddFriend(string friendName)
    {
        m_Friends.Add(friendName);
    }

    public SpecialOrder GenerateSpecialOrder()
    {
        // Define the usable item categories.
        m_UsableItemCategories = new List<DynamicOrderItemCategory>(m_ItemCategories);

        // Get the next challenge.
        DynamicOrderChallenge currentChallenge = GetNextChallenge();
        // Index in the challenge list, written as two digits in the order id, e.g. index 2 becomes
        // "02".
        int currentLevel = m_Challenges.IndexOf(currentChallenge);

        // Handle special case for lunchbox tutorial order.
        if (currentChallenge.Level == 1 && currentChallenge.ItemCount == 1)
        {
            // Remove item categories that are not forced for level one orders.
            for (int i = m_UsableItemCategories.Count - 1; i >= 0; i--)
            {
                if (m_UsableItemCategories[i] != null && !m_UsableItemCategories[i].ForcedLevel1)
                {
                    m_UsableItemCategories.Remove(m_UsableItemCategories[i]);
                }
            }

            // If there are no tutorial categories then add all the item categories back in.
            if (m_UsableItemCategories.Count == 0) { m_UsableItemCategories.AddRange(m_ItemCategories); }
        }

        // Create an instance of a Recipe Order.
        SpecialOrder specialOrder = new SpecialOrder(m_Name + "_" + currentLevel.ToString("00") + "_" + System.DateTime.Now, m_Name, string.Empty, false, null, currentChallenge.Reward, 0);

        // Add the required recipe request.
        SpecialOrderRequest recipeRequest = new SpecialOrderRequest("Recipe", m_Name, DynamicOrderManager.Instance.RecipeIconPath, 0);
        specialOrder.AddRequest(recipeRequest);

        // Generate requests for the order.
        AddSpecialOrderRequests(ref specialOrder, currentChallenge.ItemCount, currentChallenge.LockedItemCount);                

        return specialOrder;
    }

    protected void AddSpecialOrderRequests(ref SpecialOrder specialOrder, int numberOfItems, int numberOfLockedItems)
    {
        // Locked items are added first and the unlocked loop starts from the locked count, so the
        // order holds the larger of the two counts. For example, 4 items with 1 locked gives 1
        // locked and 3 unlocked, while 2 items with 3 locked gives 3 locked and none unlocked.
        int numberOfLockedItemsAdded = 0;

        // Add the locked items
        for (int i = 0; i < numberOfLockedItems; i++)
        {
            specialOrder.AddRequest(GetNewRequest(true));
            numberOfLockedItemsAdded++;
        }

        // Add the remainder of the items
        for (int i = numberOfLockedItemsAdded; i < numberOfItems; i++)
        {
            specialOrder.AddRequest(GetNewRequest(false));
        }

        // A request for which no category had an item is left out.
        specialOrder.Requests.RemoveAll(request => string.IsNullOrEmpty(request.RequestType));

        // Sort requests to order items by category.
        specialOrder.SortRequests();
    }

    protected SpecialOrderRequest GetNewRequest(bool lockedItem)
    {
        // Get a new item.
        string requestType;
        string requestValue;
        string iconPath;
        GetItem(lockedItem, out requestType, out requestValue, out iconPath);

        // The sort key is the category's position in the full list plus one, so the first category
        // gets 1 and a name not found in the list gets 0.
        return new SpecialOrderRequest(requestType, requestValue, iconPath, m_ItemCategories.FindIndex(category => category.Name == requestType) + 1);
    }

    protected DynamicOrderItemCategory GetRandomCategory(bool needLockedItem)
    {
        // A locked request falls back to the unlocked pool when no usable category still has
        // locked items; the unlocked case returns null when no category has unlocked items.
        if (needLockedItem)
        {
            // Get the locked item categories.
            List<DynamicOrderItemCategory> lockedCategories = m_UsableItemCategories.Where(category => category.LockedItemCount > 0).ToList();

			// If there are no locked items left choose from the unlocked item pool.
			if(lockedCategories.Count == 0) { return GetRandomCategory(false); }

			// Return a random category.
			return lockedCategories[Random.Range(0, lockedCategories.Count)];
        }

        // Get the unlocked item categories.
        List<DynamicOrderItemCategory> unlockedCategories = m_UsableItemCategories.Where(category => category.UnlockedItemCount > 0).ToList();
        if (unlockedCategories == null || unlockedCategories.Count == 0) { return null; }

        // Return the random category.
        return unlockedCategories[Random.Range(0, unlockedCategories.Count)];
    }

    protected void GetItem(bool lockedItem, out string requestType, out string requestValue, out string iconPath)
    {
        DynamicOrderItemCategory category = GetRandomCategory(lockedItem);
        if(category != null)
        {
            // Unique categories, and any category that just supplied a locked item, leave the
            // pool, so each gives at most one such item per order.
            if (category.IsUnique || lockedItem)
            {
                m_UsableItemCategories.Remove(category);
            }
        }        

        if (category == null)
        {
            requestType = string.Empty;
            requestValue = string.Empty;
            iconPath = string.Empty;
            return;
        }

        DynamicOrderItem item = category.GetRandomItem(lockedItem);
        requestType = category.Name;
        requestValue = item.ItemName;
        iconPath = category.IconPath;
    }

    protected DynamicOrderChallenge GetNextChallenge()
    {
        foreach (DynamicOrderChallenge challenge in m_Challenges)
        {
            if (!challenge.IsComplete) { return challenge; }
        }

        // When every challenge is complete, the last one is repeated.
        return m_Challenges[m_Challenges.Count - 1];
    }
}
