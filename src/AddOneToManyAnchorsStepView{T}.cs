/*
 * Lets the player fill a muffin plate with cups of one kind chosen from the tray. A tap or drag on
 * a tray item counts it as the step's item, tells the plate, and loads that cup set; a set already
 * shown is first hidden, then swapped for the new one when its HIDDEN notice arrives, and dropping
 * is enabled again once the new set's DISPLAYED notice comes. Cups dragged from the set onto the
 * plate close the tray, move into their holes and leave the set's manager. When the manager
 * reports its list empty, the next cup move to complete finishes the step. After a drag from the
 * tray, a sprite copy of the cup stands at the drop point while two coroutines hand the drag over
 * to the new set once the positioner is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

[RequireComponent( typeof ( StepItemPositionner ) )]
public class AddOneToManyAnchorsStepView<T> : RecipeStepView<AddOneToManyAnchorsRecipeStep> , IBakingTrayListener where T : AddOneToManyAnchorsRecipeStep
{
	/// <summary>
	/// Prefab path that the tray item's id is loaded from by LoadObject.
	/// </summary>
	private const string PATH_TO_PREFABS = "AnchorItems/MuffinCups/";
	/// <summary>
	/// Added to a cup hole's position so that a placed cup sits half a unit further along z than
	/// the hole.
	/// </summary>
	private static readonly Vector3 LAYER_OFFSET = new Vector3(0, 0, 0.5f);

	/// <summary>
	/// Set on the positioner by PreLoadObject: a dragged item brings its set in at 1600, nearly
	/// twice the 850 used for a tap.
	/// </summary>
	private const float ITEM_POSITIONNER_VELOCITY_ON_TAP = 850f;
	private const float ITEM_POSITIONNER_VELOCITY_ON_DRAG = 1600f;

	protected static readonly Vector3 CUPS_START_LOCATION = new Vector3(800f, 0f, 0f);
	protected const string CHOOSE = "Choose";
	
	/// <summary>
	/// The set waiting to replace m_Loaded while m_Loaded is being hidden; null when no swap is
	/// pending.
	/// </summary>
	private RecipeItem m_ToBeLoaded;
	private RecipeItem m_Loaded;
	private MuffinCupDraggableItemManager m_LoadedManager;
	private MuffinPlate m_MuffinPlate;

	/// <summary>
	/// Set on EMPTYLIST so that CheckEnding, run when a cup's move completes, can finish the step.
	/// </summary>
	private bool m_StepEnded;
	/// <summary>
	/// True from the moment a set starts loading until its DISPLAYED notice, so tray items are
	/// ignored in between.
	/// </summary>
	private bool m_TrayDisabled;
	/// <summary>
	/// Once a cup lands on the plate the tray closes, and later taps on tray items are ignored.
	/// </summary>
	private bool m_TrayClosed;
	private bool m_ItemDraggedFromTray;
	/// <summary>
	/// Raised when the positioner reports idle after a drag, or at once when the dragged item's set
	/// is already shown; DroppedAfterDrag waits for it.
	/// </summary>
	private bool m_ItemPositionerIsIdle;

	// Serialized 
	[SerializeField]
	private GameObject m_GenericCupPrefab;

	/// <summary>
	/// Sprite copy of a cup, created with its renderer off, shown at the drop point while a dragged
	/// set is still arriving.
	/// </summary>
	private GameObject m_DraggedCupSpriteCopy;
	private TelraTia.Extensions.StoppableCoroutine m_OnDraggedCoroutine;
	private TelraTia.Extensions.StoppableCoroutine m_OnDroppedAfterDragCoroutine;

	// Properties
	public AddOneToManyAnchorsSceneSetup CustomScene
	{
		// Null when the scene setup is of another type, and the scene anchors used below would
		// then be unreachable.
		get { return SceneSetup as AddOneToManyAnchorsSceneSetup; }
    }

	// MonoBehaviour functions
	protected override void OnDestroy() 
	{
		base.OnDestroy();
		
		// The copy was instantiated without a parent, so it does not go away with this view and is
		// destroyed here.
		if (m_DraggedCupSpriteCopy != null) 
		{
			Object.Destroy(m_DraggedCupSpriteCopy);
			m_DraggedCupSpriteCopy = null;
		}
	}
    
	/// <summary>
    /// Occurs when our recipe step finished loading.
    /// </summary>
    /// <param name='parameters'>
    /// Parameters.
    /// </param>
    protected override void OnStepViewLoaded(Dictionary<string, object> parameters) 
	{
		base.OnStepViewLoaded(parameters);

		// Initialize MuffinPlate
		m_MuffinPlate = RecipeManager.Instance.GetRecipeItem<MuffinPlate>( RecipeManager.Instance.GetCurrentRecipeStep().RecipeStepBowl(string.Empty), BakingEnums.eComponentTypes.BOWL );
		if ( m_MuffinPlate != null ) 
		{
			Transform itemTransform = CustomScene.m_MuffPlateLocation;
			RegisterRecipeItem(m_MuffinPlate, itemTransform.position, itemTransform.localScale, true);
			m_MuffinPlate.RegisterObserver(this);
		}

		// Setup our dragging graphics
		if (m_GenericCupPrefab != null) 
		{
			m_DraggedCupSpriteCopy = Object.Instantiate(m_GenericCupPrefab);
			m_DraggedCupSpriteCopy.GetComponent<Renderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Going back to the step takes its cups off the plate, whose holes take cups again, and puts the plate back empty.
	/// </summary>
	protected override void Reset()
	{
		base.Reset();

		// Going back reaches this as well, so cups are searched under the plate including inactive
		// ones.
		MuffinPlate plate = RecipeManager.Instance.GetRecipeItem<MuffinPlate>( m_RecipeStep.RecipeStepBowl(string.Empty), BakingEnums.eComponentTypes.BOWL );
		if (plate != null)
		{
			foreach (MuffinCupDraggableItem cup in plate.GetComponentsInChildren<MuffinCupDraggableItem>(true))
			{
				// The hole's collider is enabled again so that the hole can take a cup once more.
				cup.CupHole.enabled = true;
				Destroy(cup.gameObject);
			}
			plate.Reset();
		}
	}

	/// <summary>
	/// Occurs when our recipe step starts. 
	/// </summary>
	protected override void OnStepStarted()
	{
		base.OnStepStarted();
		
		if (m_TrayController != null) 
		{
			m_TrayController.OpenTray();
		}
		else 
		{
			Debug.LogError("m_TrayController is null.", gameObject);
		}
		

		// The Choose prompt asks for a tray item before any cup can be placed.
		m_RecipeStep.CurrentPromptKey = CHOOSE;
		ResumePrompt();
	}
	
	protected override void LoadTray()
	{
		base.LoadTray();
		
		if (m_TrayController != null) 
		{
			// Makes this view receive the tray's tap, drag and drop calls.
			m_TrayController.TrayListener = this;
		}
	}
	
	private void LoadObject(ItemContainer itemContainer) 
	{
		RecipeItem recipeItem = RecipeAssetsLoader.LoadAssetItem<RecipeItem>( itemContainer.m_ItemId, PATH_TO_PREFABS );
		if (recipeItem == null) 
		{
			Debug.LogError(itemContainer.m_ItemId + " does not exist");
			return;
		}
		
		// The new set is parked under this view at x = 800 before the positioner moves it to its
		// place.
		recipeItem.gameObject.transform.parent = this.transform;
		recipeItem.gameObject.transform.position = CUPS_START_LOCATION;
		
		// With no set on screen, the new one is shown at once and ItemPositionerIsIdle runs when
		// it arrives.
		if (m_Loaded == null)
		{
			m_Loaded = recipeItem;
			m_Loaded.RegisterObserver(this);
			RegisterRecipeItem(m_Loaded, CustomScene.m_MuffinCupsStartLocation.position, CustomScene.m_MuffinCupsStartLocation.localScale);
			m_ItemPositionner.DisplaySingleItem(m_Loaded, ItemPositionerIsIdle);
		}
		else
		{
			// With a set on screen, the new one waits here while the current set is hidden; its
			// HIDDEN notice then leads to SwapLoadedObject.
			m_ToBeLoaded = recipeItem;
			m_ToBeLoaded.RegisterObserver(this);
			RegisterRecipeItem(m_ToBeLoaded, 
			                   CustomScene.m_MuffinCupsStartLocation.position, 
			                   CustomScene.m_MuffinCupsStartLocation.localScale);
			m_ItemPositionner.HideSingleItem(m_Loaded, null);
		}
	}
	
	private void EnableDropping()
	{
		m_TrayDisabled = false;
		
		if (m_Loaded != null)
		{
			// The set's manager takes cup drags from now on, reporting to this view both for
			// itself and for each cup, with the plate as the drop target.
			m_LoadedManager = m_Loaded.GetComponent<MuffinCupDraggableItemManager>();
			if (m_LoadedManager != null)
			{
				m_LoadedManager.Initialize();
				m_LoadedManager.RegisterObserver(this);
				m_LoadedManager.RegisterCupObserver(this);
				m_LoadedManager.SetAnchorTarget(m_MuffinPlate.gameObject);
			}
		}
	}
	
	private void DestroyLoadedObject()
	{
		if (m_Loaded != null)
		{
			m_Loaded.UnregisterObserver(this);
			UnregisterRecipeItem(m_Loaded);
		}

		if (m_Loaded != null) 
		{
			// m_Loaded is left referencing the destroyed set until SwapLoadedObject replaces it.
			Destroy(m_Loaded.gameObject);
		}
	}
	
	private void SwapLoadedObject()
	{
		if (m_Loaded != null)
		{
			// Unity destroys objects at the end of the frame, so the old set's gameObject can
			// still be read here.
			InactivityManager.Instance.RemoveInactivityObject(m_Loaded.gameObject);
			m_Loaded = m_ToBeLoaded;
			InactivityManager.Instance.AddInactivityObject(m_Loaded.gameObject);
			m_ItemPositionner.DisplaySingleItem(m_Loaded, ItemPositionerIsIdle);
			m_ToBeLoaded = null;
		}
	}
	
	private void MoveToLocation(BoxCollider2D locationToSetAt, GameObject cup)
	{
		if (locationToSetAt != null)
		{
			Vector3 Handle_RegularLocation = locationToSetAt.gameObject.transform.position;
			Hashtable options = new Hashtable();
			options.Add("position", Handle_RegularLocation + LAYER_OFFSET);
			options.Add("easetype", iTween.EaseType.easeOutQuad);
			options.Add("speed", 300.0f);
			// iTween calls CheckEnding by name on this view's object when the move completes,
			// which is why it is given as a string.
			options.Add("oncomplete", "CheckEnding");
			options.Add("oncompletetarget", gameObject);
			iTween.MoveTo(cup.gameObject, options);
		}
	}
	
	private void CheckEnding() 
	{
		// Moves that complete before EMPTYLIST do nothing; the first to complete after it finishes
		// the step.
		if (m_StepEnded) 
		{
			OnStepFinish();
		}
	}

	private void DestroyToBeLoadedObject()
	{
		if (m_ToBeLoaded != null) 
		{
			Destroy(m_ToBeLoaded.gameObject);
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		
		if (subject is RecipeItem && args is RecipeItem.eItemState) 
		{
			RecipeItem.eItemState state = (RecipeItem.eItemState)args;
			switch (state) 
			{
				case RecipeItem.eItemState.DISPLAYED:
					InactivityManager.Instance.StartInactivityObject();
					EnableDropping();
					break;
				case RecipeItem.eItemState.HIDDEN:
					DestroyLoadedObject();
					SwapLoadedObject();
					break;
			}
		}
		else if (subject is MuffinCupDraggableItem && args is DraggableItem.eState) 
		{
			MuffinCupDraggableItem draggable = (MuffinCupDraggableItem)subject;
			DraggableItem.eState state = (DraggableItem.eState)args;
			switch (state) 
			{
				case DraggableItem.eState.DRAG_ENDED_INSIDE_ZONE:
					// The first cup placed closes the tray, so the kind of cup can no longer
					// change.
					if (m_TrayController.TrayState == BakingTrayController.eState.OPENED)
					{
						m_TrayController.CloseTray ();
						m_TrayClosed = true;
					}

					// Reparent this cup to the bowl to preserve layering
					BowlContent currentContent = m_MuffinPlate.BowlContentController.CurrentBowlContent;
					// Placed under the plate's current content, the cup is layered with it rather
					// than with the set.
					draggable.gameObject.transform.parent = currentContent.transform;

					draggable.Disable();
					MoveToLocation(draggable.CupHole, draggable.gameObject);
					// Leaving the manager's list is what eventually raises EMPTYLIST once no cups
					// are left.
					m_LoadedManager.Remove(draggable);
					break;
			}
		}
		else if (subject is MuffinCupDraggableItemManager && args is string) 
		{
			switch ((string)args)
			{
				case "EMPTYLIST":
					DestroyLoadedObject();
					m_StepEnded = true;
					UpdateSpecialOrderRequests();
					break;
			}
		}
	}
	
	private void PreLoadObject(ItemContainer itemContainer)
	{
		if (!m_TrayDisabled)
		{
			// Compared with the name of the shown set to find out whether the same kind is already
			// loaded.
			string itemName = itemContainer.m_ItemId + "(Clone)";

			if (m_Loaded != null && m_Loaded.name == itemName) 
			{
				// No new set will arrive, so the idle flag is raised now or DroppedAfterDrag would
				// wait for ever.
				if (m_ItemDraggedFromTray) 
				{
					m_ItemPositionerIsIdle = true;
				}
				return;
			}

			if (m_ItemDraggedFromTray) 
			{
				m_ItemPositionner.m_ItemMovementVelocity = ITEM_POSITIONNER_VELOCITY_ON_DRAG;
			}
			else 
			{
				m_ItemPositionner.m_ItemMovementVelocity = ITEM_POSITIONNER_VELOCITY_ON_TAP;
			}

			// Stays set until the new set's DISPLAYED notice reaches EnableDropping.
			m_TrayDisabled = true;
			InactivityManager.Instance.StopAllInactivityObjects();
			// Only one cup kind counts for the step: the previous one is cleared and this one is
			// added with quantity 1.
			ClearAddedItems();
			AddItem(itemContainer.m_ItemId, 1.0f);
			m_MuffinPlate.UpdateCups(itemContainer.m_ItemId);
			DestroyToBeLoadedObject();
			LoadObject(itemContainer);
		}
	}
		
	private void ItemPositionerIsIdle()
	{
		// A drag whose new set arrived before the drop: the flag lets DroppedAfterDrag run at
		// once.
		if (m_ItemDraggedFromTray && !m_ItemPositionerIsIdle) 
		{
			m_ItemPositionerIsIdle = true;
		}
		else if (m_ItemPositionerIsIdle)
		{
			// Otherwise, with the flag already raised, the drag is over: the pending drop is
			// dropped, the copy hidden and the set's cups shown again.
			if (m_OnDroppedAfterDragCoroutine != null) 
			{
				m_OnDroppedAfterDragCoroutine.Stop();
				m_OnDroppedAfterDragCoroutine = null;
			}

			ToggleCupCopy(false);
			m_ItemPositionerIsIdle = false;
			m_ItemDraggedFromTray = false;
			if (m_LoadedManager != null)
			{
				m_LoadedManager.ToggleDraggedCupRenderers(true);
			}
		}
	}
		
	private IEnumerator DraggedFromTray(Vector3 trayItemPosition)
	{
		// Waits until a set is shown and no swap is pending, so the drag goes to the set that was
		// asked for.
		while (m_Loaded == null || m_ToBeLoaded != null) 
		{
			yield return null;
		}
		
		m_LoadedManager = m_Loaded.GetComponent<MuffinCupDraggableItemManager>();
		m_LoadedManager.DraggingFromTray(trayItemPosition);
	}
	
	private IEnumerator DroppedAfterDrag(Vector3 trayItemPosition)
	{
		// Waits for the set to arrive; the copy at the drop point covers the wait.
		while (!m_ItemPositionerIsIdle) 
		{
			yield return null;
		}
		
		m_ItemPositionerIsIdle = false;
		m_ItemDraggedFromTray = false;
		
		if (m_Loaded != null) 
		{
			m_LoadedManager = m_Loaded.GetComponent<MuffinCupDraggableItemManager>();
			
			// Passed on only when no newer set is waiting, since the drop belongs to the set now
			// shown.
			if (m_LoadedManager != null
				&& m_ToBeLoaded == null) 
			{
				m_LoadedManager.DragTouchEnded(trayItemPosition);
			}
		}
		
		ToggleCupCopy(false);
	}
		
	private void ToggleCupCopy(bool enableRenderer, string cupID = "", Vector3 position = new Vector3())
	{
		if (m_DraggedCupSpriteCopy != null) 
		{
			// An empty id keeps the copy's current sprite, as when hiding it.
			if (!string.IsNullOrEmpty(cupID)) 
			{
				m_DraggedCupSpriteCopy.GetComponent<LandanoSprite>().SwitchSprite(cupID);
			}

			// When hiding, the default argument moves the copy to the origin.
			m_DraggedCupSpriteCopy.transform.position = position;
			m_DraggedCupSpriteCopy.GetComponent<Renderer>().enabled = enableRenderer;
		}
	}

	private void StopCoroutinesAndResetRenderers()
	{
		// Any new tap or drag cancels the handover of the one before it.
		if (m_OnDraggedCoroutine != null) 
		{
			m_OnDraggedCoroutine.Stop();
			m_OnDraggedCoroutine = null;
		}
		
		if (m_OnDroppedAfterDragCoroutine != null) 
		{
			m_OnDroppedAfterDragCoroutine.Stop();
			m_OnDroppedAfterDragCoroutine = null;
		}

		ToggleCupCopy(false);
		if (m_LoadedManager != null)
		{
			m_LoadedManager.ToggleDraggedCupRenderers(true);
		}
	}
		
	// Events
	public virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
		// A tray item that does not meet the first-time special order request is refused with
		// ADD_ITEM_DENIED_EVENT_NAME, and nothing else happens.
		if (!SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId)) 
		{
			SendEvent(ADD_ITEM_DENIED_EVENT_NAME);
			return;
		}
		
		StopCoroutinesAndResetRenderers();
		if (m_TrayClosed) 
		{
			return;
		}
		
		m_ItemDraggedFromTray = false;
		PreLoadObject(itemContainer);
	}
	
	public virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
		if (!SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId)) 
		{
			SendEvent(ADD_ITEM_DENIED_EVENT_NAME);
			return;
		}

		StopCoroutinesAndResetRenderers();

		m_ItemDraggedFromTray = true;
		PreLoadObject(itemContainer);
		// Started after PreLoadObject so the coroutine finds either the shown set or the new one
		// pending.
		m_OnDraggedCoroutine = this.StartStoppableCoroutine( DraggedFromTray(itemContainer.transform.position), true );
	}
	
	public virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
		// Only a drag needs the copy and handover; a tap has already loaded its set.
		if (m_ItemDraggedFromTray)
		{
			// Turn on the dragged sprite on the dragging location
			ToggleCupCopy(true, itemContainer.m_ItemId, itemContainer.transform.position);
			m_OnDroppedAfterDragCoroutine = this.StartStoppableCoroutine( DroppedAfterDrag(itemContainer.transform.position), true );
		}
	}
}
