using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// <para> Container of various UI's that get filled with Special Order information </para>
/// </summary>
public class SpecialOrderToughtBubble : SpecialOrderItem
{
    protected const string MAIN_MENU = "MainMenu";

    protected const string SPRITE_DATA_PATH_PREFIX = "SpriteCollections/Tray/CustomizationIcons/";
    protected const string DRAWING_ITEM_TRAY_LOCATION = "Prefabs/GameScene/Reward/Drawing";

    [SerializeField]
    protected List<GameObject> m_ItemRewardAnchors = new List<GameObject>();

    private List<Animation> m_Animations = new List<Animation>();
    private int m_RevealCount;

    #region Interface

    public int CheckmarkCount
    {
        get
        {
            return m_Animations.Count;
        }
    }

    // this has to be done after CheckmarkAnimation is instantiated in SpecialOrderRequestItem
    /// <summary>
    /// <para> Common setup once checkmark animations are ready (used independent of which path is followed). </para>
    /// </summary>
    public void SetupPayoffSequence()
    {
        foreach(LunchboxSpecialOrderRequestItem specialOrderRequest in m_RequestContainers)
        {
            Animation checkmark = specialOrderRequest.CheckmarkAnimation;
            if(checkmark != null && specialOrderRequest.IsAccomplished)
            {
                m_Animations.Add(checkmark);
            }
        }

        ResizeAndMoveCheckmarks();
    }

    /// <summary>
    /// <para> Used for successful path in cockpit. Retrieve next checkmark animation. </para>
    /// </summary>
    public Animation GetNextCheckmark()
    {
        if(m_RevealCount < m_Animations.Count)
        {
            return m_Animations[m_RevealCount++];
        }
        else
        {
            return null;
        }
    }

#endregion

#region Protected Methods

    public bool IsRibbonReward()
    {
        if(m_SpecialOrder != null && m_SpecialOrder.Recipe != null)
        {
            Hashtable recipeConfig = ConfigurationManager.Instance.GetObjectValue(m_SpecialOrder.Recipe, null) as Hashtable;
            bool isRibbon = recipeConfig != null && recipeConfig.ContainsKey(m_SpecialOrder.RewardName) && 
                string.IsNullOrEmpty(recipeConfig[m_SpecialOrder.RewardName].ToString());
            bool isRibbonVerify = string.IsNullOrEmpty(m_SpecialOrder.RewardName);
            return isRibbon || isRibbonVerify;
        }

        return false;
    }

    /// <summary>
    /// Loads the corrent food based.  Trust me, it makes sense.
    /// </summary>
    /// <param name="food">Food.</param>
    public void LoadCorrectFood(string food)
    {
        List<SpecialOrder> specialOrders = SpecialOrderManager.Instance.SpecialOrders.ToList();
        foreach (SpecialOrder specialOrder in specialOrders)
        {
            if (specialOrder.Recipe.CompareTo(food) == 0)
            {
                UpdateItem(specialOrder, false);
            }
        }
    }

    /// <summary>
    /// <para> Update speech UI with a new Special Order. Fill in Request information,
    /// Request + buttons, and bubble thoughts. </para>
    /// </summary>
    /// <param name="specialOrder"> The Special Order with information to setup UI</param>
    public override void UpdateItem(SpecialOrder specialOrder, bool updateStar = false)
    {
        m_SpecialOrder = specialOrder;
        m_RequestSeparators.ForEach(seperator => {seperator.GetComponent<TextMesh>().text = "+";});
        if(specialOrder.Requests.Count > 1)
        {
            SwapActiveObjects(true);
            base.UpdateItem(specialOrder, updateStar);
        }
        else
        {
            SwapActiveObjects(false);
        }
        UpdateChallengePosition(specialOrder, m_ItemRewardAnchors[specialOrder.Requests.Count -1], true);
    }

    protected override void UpdateRequest(int index, SpecialOrderRequest request, 
        Vector2 cellSize, bool resize)
    {
        base.UpdateRequest(index, request, cellSize, true);
    }

    /// <summary>
    /// <para> Move or hide UI objects to layouts specific to what menu we are in (e.g. Lunchbox/Main Menu). </para>
    /// </summary>
    private void UpdateChallengePosition(SpecialOrder specialOrder, GameObject anchors, bool active = true)
    {
        int counter = 0;

        foreach(Transform anchor in anchors.transform)
        {
            m_RequestContainers[counter++].gameObject.transform.position = anchor.transform.position;
        }
    }

    private void SwapActiveObjects(bool active)
    {
        foreach(SpecialOrderRequestItem specialOrderRequestItem in m_RequestContainers)
            specialOrderRequestItem.gameObject.SetActive(active);
    }

    /// <summary>
    /// <para> Resize the Special Order checkmark to accommodate 3 requests. </para>
    /// </summary>
    private void ResizeAndMoveCheckmarks()
    {
        foreach(Animation checkmark in m_Animations)
        {
            checkmark.transform.localPosition = new Vector3(GetCheckmarkPositionX(), GetCheckmarkPositionY(), -1.0f);
            checkmark.transform.localScale = GetScaleOfCheckMark();
        }
    }

    /// <summary>
    /// Gets the position x of the checkmark.
    /// 0 <x<3
    /// </summary>
    /// <returns>The position x.</returns>
    private float GetCheckmarkPositionX()
    {
        return -20.0f + (m_ShowCount - 1.0f) * 3.0f;
    }

    /// <summary>
    /// Gets the position y of the checkmark.
    /// 0 <x<3
    /// </summary>
    /// <returns>The position y.</returns>
    private float GetCheckmarkPositionY()
    {
        return 21.0f - (m_ShowCount - 1.0f) * 2.0f;
    }

    /// <summary>
    /// Gets the scale of the check mark.
    /// 0 <x<3
    /// </summary>
    /// <returns>The scale of check mark.</returns>
    private Vector3 GetScaleOfCheckMark()
    {
        float scale = 1.0f - m_ShowCount * 0.2f;
        return new Vector3(scale, scale, scale);
    }

#endregion
}
