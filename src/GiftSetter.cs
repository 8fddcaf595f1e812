/*
 * Builds reward previews. On Awake, if the food's pack is free or unlocked, the component reads
 * the food's configuration table. It finds the first RewardN entry whose achievement is incomplete
 * and places a gift box under m_GiftBoxAnchor, coloured by that N. The static UpdateReward serves
 * other callers: it picks an anchor child by the reward's category. It then either switches a
 * sprite onto that child or replaces it with a drawing item taken from a tray prefab and shrunk to
 * fit MAX_SIZE.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gift setter.
/// Associated with GiftBoxCard
/// </summary>

public class GiftSetter : MonoBehaviour
{
    /// <summary>
    /// The box that drawing items are shrunk to fit when LoadBucket rescales them.
    /// </summary>
    private static readonly Vector2 MAX_SIZE = new Vector2(46.0f, 46.0f);
    /// <summary>
    /// Fixed scale that LoadAsset gives sprite rewards when rescale is true; otherwise they keep
    /// scale one.
    /// </summary>
    private static readonly Vector3 GENERAL_SCALE = new Vector3(0.17f, 0.17f, 0.17f);

    private const string PREFIX_PATH = "Prefabs/Cafeteria/";
    private const string ANCHOR_PATH = "GiftAnchor";
    public const string GIFTBOX_PATH = "GiftBoxCard";
    protected const string DRAWING_ITEM_TRAY_LOCATION = "Prefabs/GameScene/Reward/Drawing";
    protected const string SPRITE_DATA_PATH_PREFIX = "SpriteCollections/Tray/CustomizationIcons/";
    private const string NORMAL_SHADER = "LandanoSprite/UnlitBlendColor";
    public static string m_ColorShader = "Landano Studios/GiftBoxColouring";

    private const string REWARD_PULLSE_KEY = "_PulseReward";
    /// <summary>
    /// Config keys are Reward1, Reward2 and so on, formatted from a one-based index.
    /// </summary>
    private const string REWARD_KEY = "Reward{0}";

    private Hashtable m_Hashtable;

    [SerializeField]
    private GameObject m_GiftBoxAnchor;

    [SerializeField]
    private string m_FoodName = string.Empty;

    [SerializeField]
    private Vector3 m_GiftboxScale = Vector3.one;

    /// <summary>
    /// Gift box color.
    /// Structure per giftbox color is: Bow, Box, Line.
    /// </summary>
    public static readonly Hashtable GIFT_BOX_COLORS = new Hashtable()
    {
        #region Stikies
        {"GiftBoxCard1", new Hashtable()
        {
            {"Bow", GiftBoxColor(229, 25, 55)},
            {"Box", GiftBoxColor(248, 185, 212)},
            {"Lines", GiftBoxColor(178, 8, 56)}
        }},
        {"GiftBoxCard2", new Hashtable()
        {
            {"Bow", GiftBoxColor(177, 150, 198)},
            {"Box", GiftBoxColor(224, 215, 234)},
            {"Lines", GiftBoxColor(121, 40, 140)}
        }},
        {"GiftBoxCard3", new Hashtable()
        {
            {"Bow", GiftBoxColor(242, 152, 192)},
            {"Box", GiftBoxColor(249, 199, 221)},
            {"Lines", GiftBoxColor(236, 81, 157)}
        }},
        {"GiftBoxCard4", new Hashtable()
        {
            {"Bow", GiftBoxColor(255, 222, 000)},
            {"Box", GiftBoxColor(250, 170, 75)},
            {"Lines", GiftBoxColor(244, 121, 32)}
        }},
        {"GiftBoxCard5", new Hashtable()
        {
            {"Bow", GiftBoxColor(181, 225, 225)},
            {"Box", GiftBoxColor(216, 239, 240)},
            {"Lines", GiftBoxColor(025, 188, 185)}
        }},
        {"GiftBoxCard6", new Hashtable()
        {
            {"Bow", GiftBoxColor(000, 169, 080)},
            {"Box", GiftBoxColor(193, 215, 046)},
            {"Lines", GiftBoxColor(000, 112, 060)}
        }},
        {"GiftBoxCard7", new Hashtable()
        {
            {"Bow", GiftBoxColor(000, 164, 228)},
            {"Box", GiftBoxColor(141, 216, 248)},
            {"Lines", GiftBoxColor(000, 121, 194)}
        }},
        {"GiftBoxCard8", new Hashtable()
        {
            {"Bow", GiftBoxColor(193, 215, 046)},
            {"Box", GiftBoxColor(255, 247, 151)},
            {"Lines", GiftBoxColor(080, 185, 072)}
        }},
        #endregion
        #region Marshmallows
        {"GiftBoxCard9", new Hashtable()
        {
            {"Bow", GiftBoxColor(229, 25, 55)},
            {"Box", GiftBoxColor(248, 185, 212)},
            {"Lines", GiftBoxColor(178, 8, 56)}
        }},
        {"GiftBoxCard10", new Hashtable()
        {
            {"Bow", GiftBoxColor(177, 150, 198)},
            {"Box", GiftBoxColor(224, 215, 234)},
            {"Lines", GiftBoxColor(121, 40, 140)}
        }},
        #endregion

    };

    /// <summary>
    /// Gifts the box color.
    /// </summary>
    /// <param name="red">Red.</param>
    /// <param name="green">Green.</param>
    /// <param name="blue">Blue.</param>
    private static Color GiftBoxColor(float red, float green, float blue)
    {
        // Converts 0–255 channel values to Unity's 0–1 range; for example, 229 becomes about
        // 0.898. Alpha stays 1.
        return new Color(red / 255f, green / 255f, blue / 255f);
    }

    protected void Awake()
    {
        // The gift box is set up only when the product mapped from m_FoodName is free or its pack
        // is unlocked. Otherwise the anchor stays empty.
        if (GenericFunctions.IsPackFree(GenericFunctions.MapRecipeNameToProductId(m_FoodName)) ||
            NorleRiaLockableItem.IsPackUnlocked(GenericFunctions.MapRecipeNameToProductId(m_FoodName)))
        {
            SetGiftboxMainMenu();
        }
    }

    /// <summary>
    /// Shows the gift box.
    /// </summary>
    private void SetGiftboxMainMenu()
    {
        //Just get the first reward available;
        m_Hashtable = ConfigurationManager.Instance.GetObjectValue(m_FoodName, null) as Hashtable;
        // Tries Reward1 up to Reward{Count}. The first incomplete achievement picks the gift box;
        // if all are complete, no box is created.
        for (int i = 0; i < m_Hashtable.Count; i++)
        {
            var key = string.Format(REWARD_KEY, i + 1);
            if (m_Hashtable.ContainsKey(key) &&
                !RewardManager.IsAchievementComplete(m_Hashtable[key].ToString()))
            {

                UpdateGiftBox(i + 1);
                break;
            }
        }
    }

    public static GameObject UpdateReward(List<GameObject> children, string achievementName, bool rescale = true)
    {
        var category = RewardManager.GetCategory(achievementName);

        // Falls back to the first child when no upper-cased child name contains the category; that
        // fallback is not activated here.
        var anchor = children[0];
        foreach (var child in children)
        {
            if (child.name.ToUpper().Contains(category))
            {
                anchor = child;
                anchor.SetActive(true);
                break;
            }
        }

        // Only these four categories produce an object. Any other category returns null, even
        // though a matching anchor may already have been activated.
        switch (category)
        {
            case "SHAPES":
            case "BACKGROUND":
            case "STICKERS":
                return LoadAsset(anchor.transform, achievementName, rescale);

            case "DRAWING":
                return LoadBucket(achievementName, anchor, rescale);
            default:
                return null;
        }

    }

    private static GameObject LoadBucket(string achievementName, GameObject anchor, bool rescale)
    {
        // The tray prefab holds every drawing item. One item is taken out, and the rest is
        // destroyed with the tray.
        var loadPrefab = (GameObject)Resources.Load(DRAWING_ITEM_TRAY_LOCATION);
        if (loadPrefab != null)
        {
            GameObject newObject = GameObject.Instantiate(loadPrefab) as GameObject;
            var scrollData = newObject.GetComponent<LockedScrollData>();
            if (scrollData != null)
            {
                ScrollDataItem item = null;
                var reward = RewardManager.GetReward(achievementName);
                // Matches the item whose id equals the reward name. Without a match, nothing is
                // moved, the anchor is kept and null is returned.
                foreach (var componentItem in scrollData.m_ComponentList)
                {
                    if (componentItem.m_ItemId.Equals(reward.m_RewardName))
                    {
                        item = componentItem;
                        break;
                    }
                }
                if (item != null)
                {
                    // Moving the item out of the tray before the tray is destroyed below is what
                    // keeps it alive. It takes the anchor's place under the same parent.
                    item.transform.parent = anchor.transform.parent;
                    if (rescale)
                    {
                        // Scale comes from the item's renderer bounds before it is moved, and it
                        // can only shrink the item.
                        item.transform.localScale = GetNewScale(GetRendererSize(item.gameObject), MAX_SIZE);
                    }
                    item.transform.position = anchor.transform.position;
                    item.m_ToBeDisplayed.SetActive(true);
                    foreach (Transform childItem in item.m_ToBeDisplayed.transform)
                    {
                        childItem.gameObject.layer = 0 << LayerMask.NameToLayer("Default");
                    }
                    // The anchor was a placeholder and is removed once the item stands at its
                    // position.
                    GameObject.Destroy(anchor);
                }
                GameObject.Destroy(scrollData.gameObject);
                return item != null ? item.gameObject : null;
            }
        }
        return null;
    }

    private static GameObject LoadAsset(Transform child, string achievementName, bool rescale = false)
    {
        var sprite = child.gameObject.GetComponent<LandanoSprite>();
        if (sprite == null)
        {
            // Anchors without a LandanoSprite get one so the reward sprite can be shown.
            sprite = child.gameObject.AddComponent<LandanoSprite>();
        }

        var reward = RewardManager.GetReward(achievementName);
        sprite.SwitchSprite(reward.m_RewardName);
        var c = sprite.GetComponent<Renderer>().material.color;
        // Forces the material to full opacity while keeping its RGB.
        sprite.GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, 1.0f);

        // Reset to one first, so an earlier GENERAL_SCALE does not persist when rescale is false.
        sprite.gameObject.transform.localScale = Vector3.one;
        if (rescale)
        {
            sprite.gameObject.transform.localScale = GENERAL_SCALE;
        }
        return child.gameObject;
    }

    /// <summary>
    /// Updates the gift box.
    /// </summary>
    /// <param name="index">Index.</param>
    private void UpdateGiftBox(int index)
    {
        // Loads PREFIX_PATH + GIFTBOX_PATH and places it at the anchor's origin with the
        // inspector-set scale.
        GameObject prefab = (GameObject)Resources.Load(PREFIX_PATH + GIFTBOX_PATH);

        GameObject giftBox = GameObject.Instantiate(prefab) as GameObject;
        giftBox.transform.parent = m_GiftBoxAnchor.transform;
        giftBox.transform.localPosition = Vector3.zero;
        giftBox.transform.localScale = m_GiftboxScale;

        var g = giftBox.GetComponent<HKGiftBox>();
        // Index N selects key GiftBoxCardN, and only 1 to 10 exist, so the reward index must fall
        // in that range to find a colour set. Both lines share the Lines colour.
        Hashtable colors = GIFT_BOX_COLORS[GIFTBOX_PATH + index] as Hashtable;
        ApplyColor(g.m_BowAnchor.GetComponent<LandanoSprite>(), (Color)colors["Bow"]);
        ApplyColor(g.m_BoxAnchor.GetComponent<LandanoSprite>(), (Color)colors["Box"]);
        ApplyColor(g.m_Line1.GetComponent<LandanoSprite>(), (Color)colors["Lines"]);
        ApplyColor(g.m_Line2.GetComponent<LandanoSprite>(), (Color)colors["Lines"]);
    }

    public static void ApplyColor(LandanoSprite sprite, Color color)
    {
        // A null sprite, such as an anchor without a LandanoSprite, is skipped.
        if (sprite != null)
        {
            sprite.color = color;
        }
    }

    #region Utility

    ///<summary>
    /// Gets the renderer bounding box (screen) size for all the renderers inside the given object,
    /// including sub-objects.  This applies even if the given object has no renderer itself.
    ///</summary>
    private static Vector2 GetRendererSize(GameObject obj)
    {
        // The box starts inverted so the first renderer sets both corners. With no renderers,
        // width and height come out negative, which GetNewScale treats as fitting.
        Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
        Vector2 max = new Vector2(float.MinValue, float.MinValue);

        // Includes inactive children and merges only the x and y extents.
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
        {
            // Each renderer is detached for the measurement and reattached to its parent
            // afterwards.
            Transform parent = r.transform.parent;
            r.transform.parent = null;
            if (r.bounds.min.x < min.x)
                min.x = r.bounds.min.x;
            if (r.bounds.min.y < min.y)
                min.y = r.bounds.min.y;
            if (r.bounds.max.x > max.x)
                max.x = r.bounds.max.x;
            if (r.bounds.max.y > max.y)
                max.y = r.bounds.max.y;
            r.transform.parent = parent;
        }

        return new Vector2(max.x - min.x, max.y - min.y);
    }

    ///<summary>
    /// Returns the scaling factor required in order to make a object of objectSize fit inside of a box of cellSize
    ///</summary>
    private static Vector3 GetNewScale(Vector2 objectSize, Vector2 cellSize)
    {
        // Shrinks uniformly to the tighter axis and never enlarges. A 92 by 23 object in a 46 by
        // 46 cell gets 0.5, while a 30 by 30 object stays at 1.
        float scale = 1.0f;
        if (objectSize.x > cellSize.x)
            scale = Mathf.Min(scale, cellSize.x / objectSize.x);
        if (objectSize.y > cellSize.y)
            scale = Mathf.Min(scale, cellSize.y / objectSize.y);
        return new Vector3(scale, scale, 1.0f);
    }
    #endregion
}
