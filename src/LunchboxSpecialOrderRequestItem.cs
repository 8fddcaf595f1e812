/*
 * Displays one order request with a checkmark that is either a static marker or an animation, and
 * can show a greyscale prefab in place of the plain icon. ActivateCompletion records the
 * accomplished state first, then either defers to the base marker or calls PlayCheckMark.
 * PlayCheckMark compares that state with the last one shown to choose the full check animation,
 * its idle loop or the removed state. SetSprite asks DynamicOrderManager whether the request's
 * category uses greyscale and, if so, instantiates a prefab named after the category.
 */
using UnityEngine;

// This class is for the presentation of an item which has the possibility to be locked.
public class LunchboxSpecialOrderRequestItem : SpecialOrderRequestItem
{
    protected const string GERYSCAL_DATA_PATH_PREFIX = "Prefabs/GameScene/Challenge/";
    private const string PLAY_GOOD_ANIMATION = "GoodItem";
    private const string PLAY_GOOD_IDLE = "GoodItem Idle";
    private const string REMOVED_CHECKMARK = "idle";

    [SerializeField]
    private bool m_IsAccomplished;

    [SerializeField]
    private Animation m_Animation;

    [SerializeField]
    private bool m_PayoffCheckmark;

    public bool m_UseStaticCheckmark = true;

    /// <summary>
    /// State shown by the last PlayCheckMark call, so an item that is already checked plays the
    /// idle loop instead of replaying the full animation.
    /// </summary>
    private bool m_AlreadyGood;

    public bool IsAccomplished
    {
        get { return m_IsAccomplished; }
    }

    public bool ForceUseCheckmark {get; set;}

    public Animation CheckmarkAnimation
    {
        get { return m_Animation; }
    }

    public void PlayCheckMark(bool replay = false)
    {
        if (m_Animation != null && !m_PayoffCheckmark)
        {
            // replay forces the full animation even for an item already checked; ForceUseCheckmark
            // triggers it once for an unaccomplished item and is cleared afterwards.
            if ((!m_AlreadyGood && (m_IsAccomplished || ForceUseCheckmark)) || replay)
            {
                m_Animation.Play(PLAY_GOOD_ANIMATION);
                ForceUseCheckmark = false;
            }
            else if(m_AlreadyGood && m_IsAccomplished)
            {
                m_Animation.Play(PLAY_GOOD_IDLE);
            }
            else
            {
                m_Animation.Play(REMOVED_CHECKMARK);
            }

            m_AlreadyGood = m_IsAccomplished;
        }
    }

    protected override void SetSprite(string requestType, string requestValue, string iconPath, bool resize, Vector2 cellSize)
    {
        if (DynamicOrderManager.Instance.GetItemCategoryGreyscale(requestType))
        {
            LoadGreyscalePrefabPrefab(requestType, requestValue, resize, cellSize);
        }
        else
        {
            base.SetSprite(requestType, requestValue, iconPath, resize, cellSize);
        }
    }

    protected virtual void LoadGreyscalePrefabPrefab(string requestType, string requestValue, bool resize, Vector2 cellSize)
    {
        // The prefab is chosen by category name, e.g. category Fruit loads
        // Prefabs/GameScene/Challenge/Fruit; the item name only selects its colour through the
        // applier.
        string itemPath = GERYSCAL_DATA_PATH_PREFIX + requestType;

        GameObject result = Resources.Load(itemPath) as GameObject;

        if (result != null)
        {
            GameObject instance = (GameObject)GameObject.Instantiate(result);
            if (instance != null)
            {
                // Placed beside the regular icon at its parent's origin, and the icon is hidden so
                // only the prefab shows.
                instance.transform.parent = m_RequestIcon.transform.parent;
                instance.transform.localPosition = Vector3.zero;
                m_RequestIcon.gameObject.SetActive(false);

                ChallengeColorApplier applier = instance.GetComponent<ChallengeColorApplier>();

                applier.OverrideApplyColor(requestValue);
                if (resize)
                {
                    ResizeToFit(instance.gameObject, cellSize);
                }
            }
            else
            {
                Debug.LogError("Item in path " + itemPath + " was not found.");
            }
        }
        else
        {
            Debug.LogError("Item in path " + itemPath + " was not found.");
        }
    }

    protected override void ActivateCompletion(bool isAccomplished)
    {
        // Stored before either branch so that PlayCheckMark reads the new state.
        m_IsAccomplished = isAccomplished;

        if (m_UseStaticCheckmark)
        {
            base.ActivateCompletion(isAccomplished);
        }
        else
        {
            PlayCheckMark();
        }
    }
}
