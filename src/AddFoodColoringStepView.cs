/*
 * Runs the food-coloring step: the player picks a color from the tray, a dropper for it appears by
 * the bowl, and each splash adds one drop to the bowl, the recipe and the step. The view observes
 * the dropper. SplashEnded adds a drop, AllIngredientsTapped hides it, and the HIDDEN state
 * unloads and destroys it. Every tray tap or drop clears the bowl's coloring and the step's added
 * items, so only one color counts at a time. The next button appears once that color's count
 * reaches the required drops.
 */
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class AddFoodColoringStepView : AddFoodColoringStepView<AddFoodColoringRecipeStep> { }

public class AddFoodColoringStepView<T> : RecipeStepView<T>, 
                                           IBakingTrayListener where T : AddFoodColoringRecipeStep
{

	#region Properties
	/// <summary>
	/// Each splash adds this many drops; MAX_NUMBER_OF_DROP is the quantity given to a newly loaded
	/// dropper's ingredient.
	/// </summary>
	protected const int NUMBER_OF_DROP_BY_TAP	= 1;
	protected const int MAX_NUMBER_OF_DROP		= 3;

	public Transform	m_BowlAnchor;
	public FoodColoringIngredientObject SelectedFoodColoringIngredient { get { return m_SelectedFoodColoringIngredient; } }
	public AudioClip[]	m_RandomDropsSFX;


    public bool     m_DisplayIngredientOnRight = true;

    const string CLEAR_BUTTON_ITEMID = "Clear";
    #endregion

    #region Variables
    protected Bowl					m_Bowl;
	protected FoodColoringIngredientObject	m_SelectedFoodColoringIngredient;
	#endregion
	
	#region StepView functions
	/// <summary>
	/// Tapping the selected color again only resets its dropper's tap count, and any other color
	/// loads a new dropper; either way the coloring and counts are cleared first, so counting
	/// restarts.
	/// </summary>
	public void OnItemTouchTap(ItemContainer itemContainer)
    {
        ClearColoring();
        
        if (null != m_SelectedFoodColoringIngredient) {
			if (m_SelectedFoodColoringIngredient.ItemID == itemContainer.m_ItemId) {
				m_SelectedFoodColoringIngredient.ResetNumberOfTap();
            } else {
                LoadFoodColoringObject(itemContainer);
            }
		} else {
			LoadFoodColoringObject(itemContainer);
        }
    }

    public void OnItemTouchDrag(ItemContainer itemContainer)
    {
    }

    /// <summary>
    /// Dropping an item behaves exactly like tapping it; dragging does nothing.
    /// </summary>
    public void OnItemTouchDrop(ItemContainer itemContainer)
    {
        ClearColoring();
        
        if (null != m_SelectedFoodColoringIngredient) {
            if (m_SelectedFoodColoringIngredient.ItemID == itemContainer.m_ItemId) {
                m_SelectedFoodColoringIngredient.ResetNumberOfTap();
            } else {
                LoadFoodColoringObject(itemContainer);
            }
        } else {
            LoadFoodColoringObject(itemContainer);
        }
    }
    #endregion

    #region MonoBehaviour

    protected override void OnDestroy() {
		base.OnDestroy();

        if (null != m_Bowl) {
            m_Bowl.UnregisterObserver(this);
            m_Bowl = null;
        }

		if (null != m_SelectedFoodColoringIngredient) {
			m_SelectedFoodColoringIngredient.UnregisterObserver(this);
			m_SelectedFoodColoringIngredient = null;
		}
	}

	#endregion

	#region Recipe Step
	
	public override void LoadStep() {
		base.LoadStep();

		if ( null != m_RecipeStep ) {
			InactivityManager.Instance.ClearList();
			InactivityManager.Instance.AddInactivityObject(m_NextButton.gameObject);

			// The `as` cast yields null if the current step's bowl entry is not a Bowl.
			m_Bowl	= RecipeManager.Instance.BowlsInRecipe[RecipeManager.Instance.GetCurrentRecipeStep().RecipeStepBowl(string.Empty)] as Bowl;

			// The bowl is registered with m_DisplayIngredientOnRight, and the dropper later gets
			// the negated flag.
			RegisterRecipeItem(m_Bowl, m_BowlAnchor.position, m_BowlAnchor.localScale, m_DisplayIngredientOnRight, true);
		}
	}

	#endregion
	#region DialogListener Interface

	/// <summary>
	/// Only FoodColoringIngredientObject subjects are handled; args is either one of their own
	/// events or a RecipeItem display state.
	/// </summary>
	public override void OnNotify(ISubject subject, object args) {
		base.OnNotify(subject, args);

		if (subject is FoodColoringIngredientObject) {
			if (args is FoodColoringIngredientObject.eEvents) {
                switch ((FoodColoringIngredientObject.eEvents)args) {
					case FoodColoringIngredientObject.eEvents.SplashEnded:
						AddFoodColoring();
						break;

					// Hiding the dropper leads to its HIDDEN state below, which unloads and
					// destroys it.
					case FoodColoringIngredientObject.eEvents.AllIngredientsTapped:
                        m_ItemPositionner.HideSingleItem(m_SelectedFoodColoringIngredient);
                        break;
				}
			} else if (args is RecipeItem.eItemState) {
                switch ((RecipeItem.eItemState)args) {
					case RecipeItem.eItemState.DISPLAYED:
						OnIngredientDisplayed();
						break;

					case RecipeItem.eItemState.HIDDEN:
						OnIngredientHidden(subject as FoodColoringIngredientObject);
						break;
				}
			}
		}
	}

	#endregion
	#region Events

	/// <summary>
	/// Loads a new dropper only when none is selected or the picked id differs from the selected
	/// ingredient type, and never for an empty id. For example, with color A selected, picking A
	/// loads nothing, while picking B loads a B dropper whose ingredient holds MAX_NUMBER_OF_DROP
	/// drops.
	/// </summary>
	protected virtual void LoadFoodColoringObject(ItemContainer itemContainer) {
		string foodColorType = itemContainer.m_ItemId;

		FoodColoringIngredientObject newFoodColoringIngredientObject = null;

		if (null == m_SelectedFoodColoringIngredient || foodColorType != m_SelectedFoodColoringIngredient.RecipeIngredient.IngredientType) {
			if(foodColorType != string.Empty) {
				newFoodColoringIngredientObject = RecipeAssetsLoader.LoadAssetItem<FoodColoringIngredientObject>(foodColorType, string.Empty);
				newFoodColoringIngredientObject.RecipeIngredient = new RecipeIngredient(itemContainer.m_ItemId, MAX_NUMBER_OF_DROP, BakingEnums.eIngredientUnit.DROP);
			}
		}

		if (null != newFoodColoringIngredientObject) {
			OnSetFoodColoringColor(newFoodColoringIngredientObject);
		}
	}

	/// <summary>
	/// A selected dropper of a different type is stopped, hidden and dropped, and the coloring is
	/// cleared before the new one is installed. If the types match, the selection stays and the new
	/// object is not installed.
	/// </summary>
	public void OnSetFoodColoringColor(FoodColoringIngredientObject newFoodColoringIngredientObject) {
		if (null != m_RecipeStep) {
			InactivityManager.Instance.StartInactivityObject();

			if (null != m_SelectedFoodColoringIngredient) {
				if (m_SelectedFoodColoringIngredient.RecipeIngredient.IngredientType != newFoodColoringIngredientObject.RecipeIngredient.IngredientType || newFoodColoringIngredientObject.RecipeIngredient.IngredientType == string.Empty) {
					m_SelectedFoodColoringIngredient.StopSplash();
					m_ItemPositionner.HideSingleItem(m_SelectedFoodColoringIngredient);
					m_SelectedFoodColoringIngredient = null;
					ClearColoring();
				}
			}

			if (null == m_SelectedFoodColoringIngredient && newFoodColoringIngredientObject.RecipeIngredient.IngredientType != string.Empty) {
				m_SelectedFoodColoringIngredient						= newFoodColoringIngredientObject;

				if (null != m_SelectedFoodColoringIngredient) {

					m_SelectedFoodColoringIngredient.transform.parent		= transform;
					m_SelectedFoodColoringIngredient.gameObject.SetActive(false);

					Vector3 position = new Vector3(m_Bowl.m_AddIngredientAnchor.position.x, m_Bowl.m_AddIngredientAnchor.position.y, m_Bowl.m_AddIngredientAnchor.position.z);
					RegisterRecipeItem(m_SelectedFoodColoringIngredient, position, m_Bowl.m_AddIngredientAnchor.localScale, !m_DisplayIngredientOnRight, true);
					m_ItemPositionner.DisplaySingleItem(m_SelectedFoodColoringIngredient);
					// Observing starts after display, so splash, tap-limit and state events from
					// this dropper reach OnNotify.
					m_SelectedFoodColoringIngredient.RegisterObserver(this);
				}
			}
		}
	}

	#endregion
	#region Subclass functions

	/// <summary>
	/// Coming back from the following step clears this step's earlier drops and dropper, so it
	/// starts fresh.
	/// </summary>
	protected override void OnStepViewLoaded(Dictionary<string, object> parameters) {
		base.OnStepViewLoaded(parameters);

		//check if the user wants the previous step and ready method must be called
		if (parameters.ValueEquals("STEP_NAVIGATION_KEY", "PREVIOUS_STEP")) {
			Reset();
		}
	}

	protected override void LoadTray() {
		base.LoadTray();

		if (null != m_TrayController) {
			m_TrayController.TrayListener = this;
		}
	}

	protected override void OnPreviousStep() {
		base.OnPreviousStep();

		//call Reset to clear the previous step values
		Reset();

		//Remove observer when going back to the previous step since observers are saved when closing the step
		m_Bowl.UnregisterObserver(this);
	}

	/// <summary>
	/// With several colors, the tray opens and the next button shows at once. With a single color,
	/// its dropper loads directly, and the button waits for the required drops.
	/// </summary>
	protected override void OnStepStarted() {
		base.OnStepStarted();

		//no need to open tray if there is only one item and no need to go next to next step
		ScrollItemController scrollItemController = m_TrayController.TrayDataController.m_ScrollItemController;
			if (scrollItemController.ItemContainers.Count > 1) {
				m_TrayController.OpenTray();
				ShowNextButton();
			} else {

				GameObject itemContainerToLoad = scrollItemController.ItemContainers[0];
				if (null != itemContainerToLoad) {
					DraggableItemContainer draggableItem = itemContainerToLoad.GetComponent<DraggableItemContainer>();
					LoadFoodColoringObject(draggableItem);
				}
			}
	}

	/// <summary>
	/// Runs when the dropper finishes displaying: it joins the inactivity watch list and becomes
	/// active so it can take taps.
	/// </summary>
	protected virtual void OnIngredientDisplayed() {
		InactivityManager.Instance.AddInactivityObject(m_SelectedFoodColoringIngredient.gameObject);
		InactivityManager.Instance.StartInactivityObject();
		m_SelectedFoodColoringIngredient.IsActive = true;
	}

	protected virtual void OnIngredientHidden(FoodColoringIngredientObject foodColoringIngredientObject) {
		UnloadSelectedItem(foodColoringIngredientObject);
	}

	protected virtual void UnloadSelectedItem(FoodColoringIngredientObject foodColoringIngredientObject) {
		if (null != foodColoringIngredientObject) {
			foodColoringIngredientObject.UnregisterObserver(this);

			m_ItemPositionner.UnregisterItem(foodColoringIngredientObject);

			Destroy(foodColoringIngredientObject.gameObject);
		}
	}

	protected override void StartClosingSequence() {
		base.StartClosingSequence();

		if(State == View.eStateId.CLOSED) return;

		if(null != m_SelectedFoodColoringIngredient) {
			m_SelectedFoodColoringIngredient.StopSplash();
		}

        m_TrayController.CloseTray();
	}

	/// <summary>
	/// Runs on each SplashEnded and adds one drop of the selected color to the recipe, the bowl and
	/// the step, then reads the color's count back from AddedItems. For example, with requiredDrops
	/// 3, the next button shows once that count reaches 3.
	/// </summary>
	protected virtual void AddFoodColoring() {
		string foodColoringName				= m_SelectedFoodColoringIngredient.RecipeIngredient.IngredientType;
		float foodColoringQuantity			= NUMBER_OF_DROP_BY_TAP;
        BakingEnums.eIngredientUnit unit	= m_SelectedFoodColoringIngredient.RecipeIngredient.QuantityUnit;

		// A color the bowl does not hold yet wipes the bowl's previous coloring, so the bowl shows
		// a single color.
		if (!m_Bowl.FoodColoringIngredients.ContainsKey(foodColoringName)) {
			m_Bowl.ClearFoodColoring();
		}

		RecipeManager.Instance.AddIngredientToRecipe(foodColoringName, foodColoringQuantity, unit);
		m_Bowl.AddFoodColoring(foodColoringName, foodColoringQuantity);

		AddItem(foodColoringName, foodColoringQuantity);

		int numberOfTap = (int) m_RecipeStep.AddedItems[foodColoringName];
		if(numberOfTap >= m_RecipeStep.NumberOfRequiredDrops) {
			ShowNextButton();
        }

		if(null != m_RandomDropsSFX && m_RandomDropsSFX.Length > 0) {
			// With int bounds, Random.Range excludes the upper bound, so every clip index can be
			// picked; empty slots play nothing.
			int index = Random.Range(0, m_RandomDropsSFX.Length);
			if(null != m_RandomDropsSFX[index]) {
				AudioManager.Instance.PlaySFX(m_RandomDropsSFX[index]);
			}
		}
	}

	protected virtual void ClearColoring() {
		if(null != m_Bowl) {
            m_Bowl.ClearFoodColoring();
		}
		ClearAddedItems();
	}

	/// <summary>
	/// Returns to an empty bowl with no dropper: coloring and counts are cleared, then the selected
	/// dropper is unregistered and destroyed.
	/// </summary>
	protected override void Reset() {
		base.Reset();
		ClearColoring();
        UnloadSelectedItem(m_SelectedFoodColoringIngredient);
    }
	#endregion
}
