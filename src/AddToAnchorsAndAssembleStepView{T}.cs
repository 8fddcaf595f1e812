/*
 * Runs a step where the player fills anchors on a dessert with items and then drags the dessert's
 * AssembleControllers into place. Each placed item goes through LoadAndPlaceItem, which looks up
 * the dessert and the controllers whose AssemblingType equals the step's, and registers this view
 * as their observer. Once every anchor is full, OnItemSetToAnchor either resets the assembly or,
 * for steps with no assembling type, just shows the Next button. Controllers report back through
 * OnNotify: an ASSEMBLING event hides the hint, and ASSEMBLED events are counted until they match
 * the controller count, which finishes the step. Going back resets the controllers and the counter
 * so the assembly can be done again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for steps in which the user has to add one item from a list of items to 
/// several anchors of a dessert, and then disassemble this item into several parts, which 
/// then will be assembled in the dessert.
/// </summary>
public class AddToAnchorsAndAssembleStepView<T> : AddToAnchorsStepView<AddToAnchorsAndAssembleRecipeStep>
    where T : AddToAnchorsAndAssembleRecipeStep
{
    #region Constants

    /// <summary>
    /// Sent with the placed item's id every time an item is placed. CommonRecipeStepListener
    /// matches the same literal "ADDED_TO_ANCHOR" to start its selection timer.
    /// </summary>
    public const string EVENT_ITEM_ADDED_TO_ANCHOR = "ADDED_TO_ANCHOR";
    /// <summary>
    /// Sent once, when the last controller reports ASSEMBLED.
    /// </summary>
    private const string EVENT_ASSEMBLE_COMPLETE = "ASSEMBLE_COMPLETE";
    private const string SANDWICH_RECIPE_ITEM_NAME = "Sandwich";
    private const string BREAD_ITEM_IDENTIFIER = "Bread";

    #endregion

    #region Fields

    [SerializeField]
    private LineHintAnimation m_Hint;

    /// <summary>
    /// Assigned only in LoadAndPlaceItem when the step has an assembling type. While it is null,
    /// ResetAssembling does nothing.
    /// </summary>
    protected Dessert m_Dessert;
    /// <summary>
    /// Holds only the controllers whose AssemblingType matches the step. It is null until an item
    /// has been placed in an assembling step, which is why SetAssembleControllersActive checks for
    /// null.
    /// </summary>
    protected List<AssembleController> m_AssembleControllers;
    /// <summary>
    /// Counts ASSEMBLED notifications and is compared with m_AssembleControllers.Count.
    /// ResetAssembling sets it back to 0.
    /// </summary>
    protected int m_AssembledCount;

    #endregion

    #region ISubjectObserver implementation

    /// <summary>
    /// Called when any of the subjects we are observing calls NotifyObservers() 
    /// </summary>
    /// <param name="subject">
    /// The Subject that contains the reference to this observer. Use for interrogation.
    /// </param>
    /// <param name="args">Additional information sent by the Subject.</param>
    public override void OnNotify(ISubject subject, object args)
    {
        // The base class handles its own subjects first. Here only AssembleController subjects
        // that send an eAssemblingEvent payload are handled; any other payload from a controller
        // is ignored.
        base.OnNotify(subject, args);

        AssembleController assemblingController = subject as AssembleController;
        if (assemblingController != null && args is AssembleController.eAssemblingEvent)
        {
            switch ((AssembleController.eAssemblingEvent)args)
            {
                case AssembleController.eAssemblingEvent.ASSEMBLING:
                    OnAssembleControllerAssembling();
                    break;
                case AssembleController.eAssemblingEvent.ASSEMBLED:
                    OnAssembleControllerAssembled();
                    break;
            }
        }
    }

    #endregion

    #region CommonRecipeStepView overriden methods

    /// <summary>
    /// Called when the view is hidden to go back to a previous step.
    /// </summary>
    protected override void OnPreviousStep()
    {
        // The controllers and the counter are reset before the base class leaves the step, so
        // returning to it starts a fresh assembly.
        ResetAssembling();
        base.OnPreviousStep();
    }

    /// <summary>
    /// Executed when the view has finished display.
    /// </summary>
    protected override void OnDisplayCompleted()
    {
        base.OnDisplayCompleted();
        // The controllers are enabled only once the view has finished displaying, so they cannot
        // be dragged while the view is still opening.
        SetAssembleControllersActive(true);
        SetHintActive(true);
    }

    #endregion

    #region New methods

    /// <summary>
    /// Resets assembling state so the player can repeat the process only if the assembling 
    /// has been already performed. 
    /// </summary>
    protected virtual void ResetAssembling()
    {
        // m_Dessert and m_AssembleControllers are set together, so a null dessert means there are
        // no controllers to reset either.
        if (m_Dessert != null)
        {
            foreach (AssembleController controller in m_AssembleControllers)
            {
                controller.Reset();
            }

            // This re-enables the controllers that OnAssembleControllerAssembled disabled when the
            // previous assembly completed.
            SetAssembleControllersActive(true);
            m_AssembledCount = 0;

            // Only a Sandwich has cocktail pick clippers to reset; other desserts skip this call.
            Sandwich dessert = m_Dessert as Sandwich;
            if (dessert != null)
            {
                dessert.ResetCocktailPickHeightClippers();
            }
        }
    }

    /// <summary>
    /// Called when the device is paused.
    /// </summary>
    /// <param name="pause">If set to <c>true</c> pause.</param>
    protected virtual void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Touches in progress are cancelled on pause, so a drag is not left half done when the
            // app resumes.
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        }
    }

    /// <summary>
    /// Executed when any of the AssembleControllers finish its assembling.
    /// </summary>
    protected virtual void OnAssembleControllerAssembled()
    {
        m_AssembledCount++;
        // Example with 3 controllers: the third ASSEMBLED event makes the count 3, which equals 3,
        // so the view sends the event, disables the controllers and finishes the step. The test
        // uses ==, so any further notifications do not finish the step again.
        if (m_AssembledCount == m_AssembleControllers.Count)
        {
            SendEvent(EVENT_ASSEMBLE_COMPLETE);
            SetAssembleControllersActive(false);
            OnStepFinish();
        }
    }

    /// <summary>
    /// Executed when any of the AssembleControllers start its assembling by the player.
    /// </summary>
    protected virtual void OnAssembleControllerAssembling()
    {
        // The hint is hidden as soon as any controller starts assembling. Only OnDisplayCompleted
        // turns it back on.
        SetHintActive(false);
    }

    /// <summary>
    /// Sets the assemble controllers enabled or disabled.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> the items will be enabled.</param>
    protected virtual void SetAssembleControllersActive(bool enabled)
    {
        if (m_AssembleControllers != null)
        {
            foreach (AssembleController controller in m_AssembleControllers)
            {
                controller.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Sets the hint active or inactive.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> the hint will be active.</param>
    protected virtual void SetHintActive(bool enabled)
    {
        // When no hint is assigned, both enabling and disabling do nothing.
        if (m_Hint != null)
        {
            if (enabled)
            {
                m_Hint.gameObject.SetActive(true);
                m_Hint.StartAnimation();
            }
            else
            {
                m_Hint.StopAnimation();
                m_Hint.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Gets all the AssembleController child objects of a dessert that match with the recipe
    /// step assembling type.
    /// </summary>
    /// <returns>A list containing all the AssembleController child objects.</returns>
    /// <param name="dessert">The dessert that contains all the AssembleController child objects.</param>
    protected virtual List<AssembleController> GetAssembleControllers(Dessert dessert)
    {
        // The true argument includes inactive children, so controllers on hidden parts are also
        // found. Only those whose AssemblingType equals the step's are returned.
        AssembleController[] assembleControllers = m_Dessert.GetComponentsInChildren<AssembleController>(true);
        List<AssembleController> result = new List<AssembleController>();
        foreach (AssembleController controller in assembleControllers)
        {
            if (controller.AssemblingType == m_RecipeStep.AssemblingType)
            {
                result.Add(controller);
            }
        }
        return result;
    }

    /// <summary>
    /// Called when an item is set to an anchor.
    /// </summary>
    /// <param name="itemID">Item identifier.</param>
    protected override void OnItemSetToAnchor(string itemID)
    {
        // Runs only once every anchor holds an item. Assembling steps reset the assembly so the
        // controllers start from the separated state with the new items. Other steps just let the
        // player continue.
        if (AreAnchorsFull())
        {
            if (!string.IsNullOrEmpty(m_RecipeStep.AssemblingType))
            {
                ResetAssembling();
            }
            else
            {
                ShowNextButton();
            }
        }

        // SFX: Item set to anchor.
        if (m_RandomItemSetSFX != null && m_RandomItemSetSFX.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the index is always
            // between 0 and Length - 1. A null entry at that index just plays no sound.
            int random = UnityEngine.Random.Range(0, m_RandomItemSetSFX.Length);
            if (null != m_RandomItemSetSFX[random])
            {
                AudioManager.Instance.PlaySFX(m_RandomItemSetSFX[random]);
            }
        }

        // The most recently placed item becomes the step's selected item.
        m_RecipeStep.SelectedItem = itemID;
    }

    /// <summary>
    /// Loads a recipe item and places it in an anchor.
    /// </summary>
    /// <param name="itemContainer">ItemContainer.</param>
    /// <param name="anchor">Anchor.</param>
    protected override void LoadAndPlaceItem(ItemContainer itemContainer, RecipeItemAnchor anchor)
    {
        // An item that does not satisfy the first-time user experience special order is refused. A
        // denied event is sent and nothing is placed.
        if (!SatisfiesFirstTimeUserExperienceSpecialOrderRequest(itemContainer.m_ItemId))
        {
            SendEvent(ADD_ITEM_DENIED_EVENT_NAME);
            return;
        }

        base.LoadAndPlaceItem(itemContainer, anchor);

        if (!string.IsNullOrEmpty(m_RecipeStep.AssemblingType))
        {
            // The dessert is found through the step's dessert key in RecipeManager. The
            // controllers are fetched and registered again each time an item is placed.
            m_Dessert = RecipeManager.Instance.DessertsInRecipe[m_RecipeStep.RecipeStepDessert()] as Dessert;
            m_AssembleControllers = GetAssembleControllers(m_Dessert);
            foreach (AssembleController assembleController in m_AssembleControllers)
            {
                assembleController.RegisterObserver(this);
            }
        }

        // If the anchor itself carries an AssembleController, that controller starts its own hint
        // animation.
        AssembleController assemble = anchor.GetComponent<AssembleController>();

        if (anchor != null && assemble != null)
        {
            assemble.StartHintAnimation();
        }

        // The listener uses the item id sent here as the selected ingredient name.
        SendEvent(EVENT_ITEM_ADDED_TO_ANCHOR, itemContainer.m_ItemId);
    }

    #endregion
}
