/*
 * Fills fixed anchor transforms with one slot object per saved gallery item, with an optional
 * button for a new lunchbox after the last slot. Loading first destroys the old slots. When there
 * are more saved items than free anchors, it removes entries at index 0 of the gallery manager
 * until they fit. Slot buttons report taps either to the assigned lunchbox choosing state or to
 * this controller, which starts the gallery polaroid flow. Removing an item destroys its slot and
 * moves the remaining slots forward to the lowest anchors. Each anchor's RevealAnimation is given
 * its slot, so RevealLunchbox can bring that slot in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Controller for the lunchbox gallery.
/// Updates the slots based on the corresponding gallery data.
/// </summary>
public class LunchboxGalleryController : SubjectObserver
{
    // PROPERTIES: ----------------------------------------------------------------

    /// <summary>
    /// Retrieves a read-only copy of the added slots.
    /// </summary>
    public IList<GameObject> Slots
    {
        // List.AsReadOnly wraps the live list. Callers can't add or remove slots, but they see
        // later loads and removals.
        get { return this.m_Slots.AsReadOnly(); }
    }


    // FIELDS: --------------------------------------------------------------------

    const string LUNCHBOX_PATH = "Prefabs/LunchboxCustomization/LunchboxShapes/";
    const float LUNCHBOX_REVEAL_DELAY = 1f;
    const float LUNCHBOX_ANIMATION_PLAY_DELAY = 1f;
    const string STOP_ANIMATION = "Stop";
    const string PLAY_ANIMATION = "PlateHover";

    /// <summary>
    /// Its active state is the opposite of ToggleGalleryTouches' argument.
    /// </summary>
    [SerializeField]
    protected GameObject m_TouchBlocker = null;

    /// <summary>
    /// When true, the last gallery item fills the first anchor.
    /// </summary>
    [SerializeField]
    protected bool m_ReverseOrder = false;

    [SerializeField]
    protected GameObject m_SlotItemPrefab = null;

    /// <summary>
    /// The number of anchors caps how many items load. The new lunchbox button takes one of them.
    /// </summary>
    [SerializeField]
    protected Transform[] m_SlotAnchors;

    /// <summary>
    /// When assigned, slot buttons notify this state instead of this controller, so OnNotify's
    /// polaroid flow doesn't run for them.
    /// </summary>
    [SerializeField]
    private PayoffWantLunchboxState m_LunchBoxChoosingState = null;

    /// <summary>
    /// Takes the anchor after the last loaded slot and lowers slot capacity by one.
    /// </summary>
    [SerializeField]
    private Transform m_NewLunchBoxButton = null;

    protected List<GameObject> m_Slots = new List<GameObject>();

    // MONOBEHAVIOUR METHODS: -----------------------------------------------------

    protected virtual void Awake()
    {
        // Slots are built as soon as the object wakes, before any Refresh call.
        this.InitializeSlots();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the gallery manager's data whenever this controller is destroyed.
        GalleryItemManager.Instance.CleanGallery();
    }

    // SubjectObserver METHODS: ---------------------------------------------------

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Reacts only to button fires. The tapped gallery item comes from the GalleryDataSlotItem
        // that is a parent of the button.
        if (subject is UIButton && ((UIButton)subject).IsFired(subject, args))
        {
            this.OnGalleryItemTap(((UIButton)subject).GetComponentInParent<GalleryDataSlotItem>().GalleryItem);
        }
    }


    // PUBLIC METHODS: ------------------------------------------------------------

    /// <summary>
    /// Updates the slots (polaroids).
    /// </summary>
    public void RefreshSlots()
    {
        this.InitializeSlots();
    }

    /// <summary>
    /// Sets the slot visibility to enabled or disabled.
    /// </summary>
    /// <remarks>Sets the slot item as active or inactive based on the visibility arguments.</remarks>
    /// <param name="slotIndex">The slot id. Make sure this is from the corresponding gallery data (whether recipe or item).</param>
    /// <param name="show">If true, shows the slot, otherwise hides it.</param>
    public virtual void ToggleItemSlotVisibility(int slotIndex, bool show)
    {
        // An index out of range is ignored without error.
        if (slotIndex >= 0 && slotIndex < this.m_Slots.Count)
        {
            this.m_Slots[slotIndex].SetActive(show);
        }
    }

    /// <summary>
    /// Reveals the lunch box based on the slot index argument.
    /// </summary>
    /// <remarks>Plays the reveal animation of the slot anchor, which then shows the lunch box.</remarks>
    /// <param name="slotIndex">The slot id. Make sure this is from the corresponding item data.</param>
    public virtual void RevealLunchbox(int slotIndex = 0)
    {
        // The index is checked against the loaded slots but used on the anchors. Nothing happens
        // unless that anchor has a RevealAnimation.
        if (slotIndex >= 0 && slotIndex < this.m_Slots.Count)
        {
            RevealAnimation animation = this.m_SlotAnchors[slotIndex].GetComponent<RevealAnimation>();
            if (animation != null)
            {
                animation.Reveal();
            }
        }
    }

    /// <summary>
    /// Toggles whether the gallery touch collider is active.
    /// </summary>
    /// <remarks>A touch collider blocks input from the game scene.</remarks>
    /// <param name="isActive">Whether the gallery touch collider is active.</param>
    public virtual void ToggleGalleryTouches(bool isActive = false)
    {
        if (this.m_TouchBlocker != null)
        {
            // The blocker is on when touches are off. With the default false, the blocker turns on
            // and touches are blocked.
            this.m_TouchBlocker.SetActive(!isActive);
        }
    }

    public void ToggleGalleryButtons(bool isActive = false)
    {
        // By default this finds only buttons on active objects. Buttons on hidden slots keep their
        // state.
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            button.m_IsEnabled = isActive;
        }
    }

    public void RemoveItemByAddedIndex(int index)
    {
        IList<GalleryItemData> items = GalleryItemManager.Instance.GalleryItems;

        GalleryDataSlotItem slotItem = null;
        int indexToRemove = -1;

        // The index refers to the manager's item list. The matching slot is the one whose
        // GalleryItem is that same object.
        if (index < items.Count && index >= 0)
        {
            for (int i = 0; i < this.m_Slots.Count; ++i)
            {
                slotItem = this.m_Slots[i].GetComponent<GalleryDataSlotItem>();
                if (null != slotItem && slotItem.GalleryItem == items[index])
                {
                    // Unity runs Destroy at the end of the frame, but the slot leaves m_Slots at
                    // once below.
                    Destroy(this.m_Slots[i]);
                    indexToRemove = i;
                    break;
                }
            }

            if (indexToRemove != -1)
            {
                this.m_Slots.RemoveAt(indexToRemove);

                // Moves the remaining slots forward. For example, slots on anchors 0, 1 and 2 with
                // the middle one removed end up on anchors 0 and 1.
                this.ReorderSlots();
            }
        }
    }


    protected virtual void LoadSlots()
    {
        this.UnloadSlots();

        IList<GalleryItemData> galleryItems = GalleryItemManager.Instance.GalleryItems;
        int numberOfSavedItems = galleryItems.Count;
        // For example, six anchors with the button give five slots, and without the button six.
        int numberOfSlots = null != this.m_NewLunchBoxButton ? this.m_SlotAnchors.Length - 1 : this.m_SlotAnchors.Length;

        if (numberOfSavedItems > numberOfSlots)
        {
            int difference = numberOfSavedItems - numberOfSlots;

            // With seven saved items and five slots, the difference is 2, so the entry at index 0
            // is removed twice.
            for (int i = difference; i > 0; --i)
            {
                GalleryItemManager.Instance.RemoveFromGallery(0);
            }
        }

        // Goes up only for items that loaded, so a rejected item leaves no empty anchor.
        int loadedSlotIndex = 0;

        if (this.m_ReverseOrder)
        {
            for (int i = galleryItems.Count - 1; i >= 0; i--)
            {
                if (this.LoadSlotItem(loadedSlotIndex, galleryItems[i], this.m_SlotItemPrefab))
                {
                    loadedSlotIndex++;
                }
            }
        }
        else
        {
            for (int i = 0; i < galleryItems.Count; i++)
            {
                if (this.LoadSlotItem(loadedSlotIndex, galleryItems[i], this.m_SlotItemPrefab))
                {
                    loadedSlotIndex++;
                }
            }
        }

        if (null != this.m_NewLunchBoxButton)
        {
            // Places the button on the anchor right after the last loaded slot. Trimming to
            // capacity keeps that index inside the anchor array.
            this.m_NewLunchBoxButton.parent = this.m_SlotAnchors[loadedSlotIndex];
            this.m_NewLunchBoxButton.transform.localPosition = Vector3.zero;
        }
    }

    protected virtual void UnloadSlots()
    {
        if (this.m_Slots != null)
        {
            foreach (GameObject slot in this.m_Slots)
            {
                if (slot != null)
                {
                    Destroy(slot);
                }
            }

            // The list is cleared at once, even though Unity destroys the objects at the end of
            // the frame.
            m_Slots.Clear();
        }
    }

    protected virtual void InitializeSlots()
    {
        this.LoadSlots();
    }

    protected virtual void OnGalleryItemTap(GalleryItemData galleryItem)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("GALLERY_TEXTURE_INDEX", galleryItem.ItemIndex);

        // Opens the polaroid view as an additive scene and passes the item's index under
        // GALLERY_TEXTURE_INDEX.
        FlowManager.Instance.TriggerAction("GO_TO_GALLERY_POLAROID", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }

    private void ReorderSlots()
    {
        int index = 0;

        // Pairs the i-th slot with the i-th anchor and stops at the first anchor left without a
        // slot.
        for (int i = 0; i < this.m_SlotAnchors.Length; ++i)
        {
            if (index >= 0 && index < this.m_Slots.Count)
            {
                this.m_Slots[index].transform.parent = this.m_SlotAnchors[i];
                this.m_Slots[index].transform.localPosition = Vector3.zero;
            }
            else
            {
                break;
            }

            index++;
        }
    }

    private bool LoadSlotItem(int slotIndex, GalleryItemData galleryItem, GameObject slotItemPrefab)
    {
        GameObject slotItem = Instantiate(slotItemPrefab) as GameObject;
        if (slotItem != null)
        {
            GalleryDataSlotItem slotItemComponent = slotItem.GetComponent<GalleryDataSlotItem>();
            if (slotItemComponent != null)
            {
                // When SetGalleryItem fails, control falls through to Destroy and returns false,
                // so the caller doesn't use up the slot index.
                if (slotItemComponent.SetGalleryItem(galleryItem))
                {
                    this.m_Slots.Add(slotItem);
                    slotItem.transform.parent = this.m_SlotAnchors[slotIndex];
                    slotItem.transform.localPosition = Vector3.zero;

                    if (this.m_SlotAnchors[slotIndex].GetComponent<RevealAnimation>() != null)
                    {
                        // Links the anchor's reveal effect to this slot, which RevealLunchbox
                        // later brings in.
                        this.m_SlotAnchors[slotIndex].GetComponent<RevealAnimation>().m_ObjectToReveal = slotItem;
                    }

                    if (null != this.m_LunchBoxChoosingState)
                    {
                        slotItemComponent.Button.RegisterObserver(this.m_LunchBoxChoosingState);
                    }
                    else
                    {
                        slotItemComponent.Button.RegisterObserver(this);
                    }

                    Animation lunchBoxAnimation = slotItemComponent.GetComponentInChildren<Animation>();

                    if (null != lunchBoxAnimation)
                    {
                        // Starts each slot's hover clip at a random time, so the slots don't move
                        // in step.
                        lunchBoxAnimation.Play(PLAY_ANIMATION);
                        // set random animation time
                        lunchBoxAnimation[PLAY_ANIMATION].time = Random.Range(0.0f, lunchBoxAnimation[PLAY_ANIMATION].length);
                    }

                    return true;
                }
            }
            Destroy(slotItem);
        }
        return false;
    }
}
