/*
 * Shows an order's title, item requests and recipe card in the pause menu. UpdateItem fills the
 * title from a localized format string and shows the request containers only when there is more
 * than one request, delegating their contents to the base class. It then moves each container onto
 * the anchor set chosen by the request count. LoadCorrectFood finds orders in SpecialOrderManager
 * by recipe name and passes each one to UpdateItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// The View Controller for managing the display of special order information about a order in the pause menu.
/// </summary>
public class SpecialOrderItemPause : SpecialOrderItem
{
    protected const string MAIN_MENU = "MainMenu";
    protected const string SPRITE_DATA_PATH_PREFIX = "SpriteCollections/Tray/CustomizationIcons/";

    [SerializeField]
    protected TextMesh m_RequestName;
    [SerializeField]
    protected TextMesh m_RequestType;
    [SerializeField]
    protected List<GameObject> m_ItemRewardAnchors = new List<GameObject>();
    [SerializeField]
    protected LandanoSprite m_RecipeCard;

    public void LoadCorrectFood (string food)
    {
        List<SpecialOrder> orders = SpecialOrderManager.Instance.SpecialOrders.ToList();
        foreach (SpecialOrder specialOrder in orders)
        {
            // Exact ordinal match; when several orders share the recipe, each is displayed in turn
            // and the last one remains.
            if (specialOrder.Recipe.CompareTo(food) == 0)
            {
                UpdateItem(specialOrder, false);
            }
        }
    }

    /// <summary>
    /// Updates the item.
    /// </summary>
    /// <param name="specialOrder">Special order.</param>
    public void UpdateItem(SpecialOrder specialOrder, bool updateStar, bool showButton)
    {
        // showButton has no effect here; the call is forwarded without it.
        UpdateItem(specialOrder, updateStar);
    }

    /// <summary>
    /// Updates the item.
    /// </summary>
    /// <param name="specialOrder">Special order.</param>
    public override void UpdateItem(SpecialOrder specialOrder, bool updateStar)
    {
        m_SpecialOrder = specialOrder;

        // Set the separators.
        m_RequestSeparators.ForEach(seperator => seperator.GetComponent<TextMesh>().text = "+");

        // Update the request text.
        if (m_SpecialOrder != null)
        {
            if (m_RequestName != null)
            {
                string requiredItems = LocalizationManager.Instance.GetLocalizedString("CHALLENGE_REQUEST_POPUP_TITLE");
                // Fallback format used when no localized string is found; {0} receives the fixed
                // label and {1} the spaced recipe name.
                if (requiredItems == string.Empty)
                {
                    requiredItems = "{0}\n {1} Order";
                }
                m_RequestName.text = string.Format(requiredItems, "Lunch Pal", AddSpacesToCamelCase(specialOrder.Recipe));
            }
        }

        // Orders from GenerateSpecialOrder begin with the recipe request, so a count of one means
        // there are no item requests and the containers are hidden.
        if(specialOrder.Requests.Count > 1)
        {
            SwapActiveObjects(true);
            base.UpdateItem(specialOrder, updateStar);
        }
        else
        {
            SwapActiveObjects(false);
        }

        // The anchor set is picked by request count minus one, e.g. three requests use the third
        // entry of m_ItemRewardAnchors.
        UpdateChallengePosition(specialOrder, m_ItemRewardAnchors[specialOrder.Requests.Count - 1]);

        if (m_RecipeCard != null)
        {
            m_RecipeCard.SwitchSprite("RecipeCard" + specialOrder.Recipe);
        }
    }

    protected override void UpdateRequest(int index, SpecialOrderRequest request, Vector2 cellSize, bool resize)
    {
        // Resizing is always turned off for pause-menu requests, whatever the caller passes.
        base.UpdateRequest(index, request, cellSize, false);
    }

    private void UpdateChallengePosition(SpecialOrder specialOrder, GameObject anchors, bool active = true)
    {
        int i = 0;
        // Child anchors map to containers by index: each container takes its anchor's world
        // position and local scale.
        foreach(Transform anchor in anchors.transform)
        {
            m_RequestContainers[i].gameObject.transform.position = anchor.transform.position;
            m_RequestContainers[i++].gameObject.transform.localScale = anchor.transform.localScale;
        }
    }

    private void SwapActiveObjects(bool active)
    {
        foreach (SpecialOrderRequestItem requestItem in m_RequestContainers)
		{
            requestItem.gameObject.SetActive( active );
		}
    }

    private string AddSpacesToCamelCase(string recipeName)
    {
        // Inserts a space before each uppercase letter or non-letter that follows a letter.
        // HamSandwich becomes Ham Sandwich, Pizza2Go becomes Pizza 2Go, and BLT becomes B L T
        // because each capital follows a letter.
        bool hitLetter = false;
        string newRecipeName = string.Empty;
        for (int i = 0; i < recipeName.Length; i++)
        {
            if (i > 0 && hitLetter)
            {
                if (!char.IsLetter(recipeName[i]) || char.IsUpper(recipeName[i]))
                {
                    newRecipeName += " " + recipeName[i];
                    hitLetter = char.IsLetter(recipeName[i]);
                    continue;
                }
            }

            newRecipeName += recipeName[i];
            hitLetter = char.IsLetter(recipeName[i]);
        }

        return newRecipeName;
    }

    private bool IsRibbon(SpecialOrder specialOrder)
    {
        Hashtable recipeInfo = ConfigurationManager.Instance.GetObjectValue(specialOrder.Recipe) as Hashtable;
        // A ribbon order is one with no reward name, or whose recipe configuration table maps the
        // reward name to an empty value.
        bool recipeChallenge = recipeInfo == null ? false : recipeInfo.ContainsKey(specialOrder.RewardName) && string.IsNullOrEmpty(recipeInfo[specialOrder.RewardName].ToString());

        bool simpleRibbon = string.IsNullOrEmpty(specialOrder.RewardName);
                
        return recipeChallenge || simpleRibbon;
    }
}
