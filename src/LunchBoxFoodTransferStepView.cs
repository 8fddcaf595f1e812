/*
 * Moves the food item into the lunchbox and closes it. The opening sequence finds the food and the
 * lunchbox by component tag and tweens both to their anchors; the base opening runs only after all
 * four tweens report back. Opening the view then opens the lunchbox, flies the food along a path
 * into it, carries it with the lunchbox to the centre and waits for the latch button. These
 * callbacks share m_LunchBoxManager, found during the opening sequence, and the saved mask scaling
 * parent; the step finishes after the lunchbox closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class LunchBoxFoodTransferStepView<T> : RecipeStepView<T> where T : LunchBoxFoodTransferRecipeStep {
    /// <summary>
    /// A cached reference to the scene setup.
    /// </summary>
    private LunchBoxFoodTransferSceneSetup CustomSceneSetup {
        get {
            return SceneSetup as LunchBoxFoodTransferSceneSetup;
        }
    }

    /// <summary>
    /// Constants
    /// </summary>
    private const string TRANSFER_OBJECT_COMPONENT_TAG = "TransferObject";
    private const string RECEIVER_OBJECT_COMPONENT_TAG = "ReceiverObject";
    private const float INTRO_ANIMATION_DURATION = 0.5f;
    private const float TRANSFER_ANIMATION_DURATION = 2.25f;
    private const float CENTER_LUNCH_BOX_DURATION = 0.75f;
    private readonly Vector3 TRANSFER_ITEM_STARTING_POSITION = new Vector3(-1000.0f, 0.0f, -5.0f);

    protected RecipeItem m_TransferItem;
    protected RecipeItem m_ReceiverItem;

    private LunchboxManager m_LunchBoxManager;

    private int m_AnimationsPlaying;

    private Transform m_OriginalTransferParent;
    private Transform m_OldMaskScalingTransform;
    
    private bool m_HKTexturesUsed;
    /// <summary>
    /// Keyed by lunchbox ID, then by recipe name. Element 0 is the scale the food tweens to, and
    /// element 1 is the local position ToAnchor is set to. For example, Lunchbox5 with Soup scales
    /// the food to 0.75 and sets the anchor to (166, -1, -5). Pairs not listed keep their size and
    /// anchor.
    /// </summary>
    private Dictionary<string, Dictionary<string, Vector3[]>> m_LunchBoxFoodItemScale = new Dictionary<string, Dictionary<string, Vector3[]>> {
        {"Lunchbox5", new Dictionary<string, Vector3[]> {
            {"Sandwich", new Vector3[2] {new Vector3(0.6f, 0.6f, 1), new Vector3(166, -1, -5)}},
            {"Kebabs", new Vector3[2] {new Vector3(0.6f, 0.6f, 1), new Vector3(166, -1, -5)}},
            {"Cupcake", new Vector3[2] {new Vector3(0.6f, 0.6f, 1), new Vector3(166, -1, -5)}},
            {"Soup", new Vector3[2] {new Vector3(0.75f, 0.75f, 1), new Vector3(166, -1, -5)}},
        }}
    };

    public override void GainFocus(Dictionary<string, object> parameters) {
        // When focus returns from a message box, the navigation key is set to QUIT_STEP before the
        // base view handles the parameters, overwriting any value already there.
        if (parameters.ContainsKey("FROM")) {
            if (((string)parameters["FROM"]) == "MESSAGE_BOX")
            {
	            if (parameters.ContainsKey("STEP_NAVIGATION_KEY")) {
	                parameters["STEP_NAVIGATION_KEY"] = "QUIT_STEP";
	            } else {
	                parameters.Add("STEP_NAVIGATION_KEY", "QUIT_STEP");
	            }
            }
                    
        }
    	base.GainFocus(parameters);
    }

    /// <summary>
    /// Overrides the StartOpeningSequence method to remove the picture based
    /// procedural opening and animates the objects moving in instead.
    /// </summary>
    protected override void StartOpeningSequence() 
	{
        m_TransferItem = RecipeManager.Instance.GetRecipeItem(RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(TRANSFER_OBJECT_COMPONENT_TAG));
        m_ReceiverItem = RecipeManager.Instance.GetRecipeItem(RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(RECEIVER_OBJECT_COMPONENT_TAG));

        // The food starts at x = -1000 and is tweened to FromAnchor in PlaceObjectsAtAnchors.
        m_TransferItem.transform.position = TRANSFER_ITEM_STARTING_POSITION;
        m_TransferItem.gameObject.SetActive(true);
        m_ReceiverItem.gameObject.SetActive(true);

        // Must run before PlaceObjectsAtAnchors. It finds the lunchbox manager and shifts ToAnchor
        // by the lunchbox's centre offset, and the receiver then tweens to that shifted anchor.
        SetTransferAnchorOffsets();

        PlaceObjectsAtAnchors();

        if(null != m_LunchBoxManager) {
	        m_LunchBoxManager.ShapeLayer.LunchboxShape.ResetAnimation();
	    }
    }

	protected override void OnStepStarted()
	{
		base.OnStepStarted();
		// Ends the recipe timer when a recipe exists. The completion counts as paid when the user
		// has purchased products, and as a trial otherwise.
		Recipe recipe = RecipeManager.Instance.Recipe;
		if(recipe != null)
		{
			Telemetry.LunchboxEndTimer(RecipeManager.Instance.Recipe.RecipeName);
		}
		Telemetry.LunchboxCompleted();
		if (InAppStoreController.Instance.HasUserPurchasedProducts())
			Telemetry.LunchboxPaidCompleted();
		else
			Telemetry.LunchboxTrialCompleted();
	}

    /// <summary>
    /// Going back to the previous step stops the lunch box's tweens, so that the step reopened shows it at its place,
    /// gives the food that went into it back its parent, and gives its mask back the scaling parent it had before the
    /// food transfer.
    /// </summary>
    protected override void OnPreviousStep() {
        iTween.Stop(m_ReceiverItem.gameObject);
        if (null != m_OriginalTransferParent) {
            m_TransferItem.transform.parent = m_OriginalTransferParent;
        }
        m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.m_ScalingParent = m_OldMaskScalingTransform;

        base.OnPreviousStep();
    }

    protected override void OnViewOpened() {
        base.OnViewOpened();

        // Does nothing unless SetTransferAnchorOffsets has already found a lunchbox manager. The
        // mask's scaling parent is saved here and restored in OnPreviousStep and LunchBoxClosed.
        if(null != m_LunchBoxManager) {
            m_OldMaskScalingTransform = m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.m_ScalingParent;
            m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.m_ScalingParent = m_LunchBoxManager.ShapeLayer.LunchboxShape.MaskScalingTransform;

            // The mask callback chosen here, HK textures or sticker mask, is remembered in
            // m_HKTexturesUsed so that CloseLunchBox uses the same one.
            if (m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.gameObject.activeSelf) {
                m_HKTexturesUsed = true;
                m_LunchBoxManager.OpenLunchbox(FoodTransfer, m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.SetMaskSize);
            } else {
                m_LunchBoxManager.OpenLunchbox(FoodTransfer, m_LunchBoxManager.StickerLayer.UpdateStickerMask);
            }
        }
    }

    /// <summary>
    /// Starts the animation for moving the item to the other object.
    /// </summary>
    private void FoodTransfer() {
        // When the path ends, iTween calls FoodTransferComplete on this object by its name, so
        // renaming that method breaks the chain.
        m_LunchBoxManager.SaveFoodPhoto(m_TransferItem);
        Hashtable hash = new Hashtable();
        hash.Add("path", CustomSceneSetup.CatmullRomToAnchors);
        hash.Add("time", TRANSFER_ANIMATION_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "FoodTransferComplete");
        iTween.MoveTo(m_TransferItem.gameObject, hash);

        // Scale and anchor overrides apply only when the lunchbox ID is set and the table lists
        // both that ID and the recipe name.
        if (!string.IsNullOrEmpty(RecipeManager.Instance.m_LunchBoxID) && m_LunchBoxFoodItemScale.ContainsKey(RecipeManager.Instance.m_LunchBoxID) && m_LunchBoxFoodItemScale[RecipeManager.Instance.m_LunchBoxID].ContainsKey(RecipeManager.Instance.Recipe.RecipeName))
        {
            hash = new Hashtable();
            hash.Add("scale", m_LunchBoxFoodItemScale[RecipeManager.Instance.m_LunchBoxID][RecipeManager.Instance.Recipe.RecipeName][0]);
            hash.Add("time", TRANSFER_ANIMATION_DURATION);
            iTween.ScaleTo(m_TransferItem.gameObject, hash);
            CustomSceneSetup.ToAnchor.localPosition = m_LunchBoxFoodItemScale[RecipeManager.Instance.m_LunchBoxID][RecipeManager.Instance.Recipe.RecipeName][1];
        }
    }

    /// <summary>
    /// Called when the item reaches the receiving item, sets the transfer item to be a child of its new
    /// parent, then animates itself back to the center of the screen.
    /// </summary>
    private void FoodTransferComplete() {
        // Parenting the food to the lunchbox makes it ride along as the lunchbox moves to its
        // centre offset. The old parent is kept for LunchBoxCenterComplete and OnPreviousStep.
        m_OriginalTransferParent = m_TransferItem.transform.parent;
        m_TransferItem.transform.parent = m_ReceiverItem.transform;

        Hashtable hash = new Hashtable();
        hash.Add("position", GameConstants.m_LunchBoxCenterOffsets[m_LunchBoxManager.ShapeLayer.LunchboxName]);
        hash.Add("time", CENTER_LUNCH_BOX_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("easetype", iTween.EaseType.easeInOutQuad);
        hash.Add("oncomplete", "LunchBoxCenterComplete");
        iTween.MoveTo(m_ReceiverItem.gameObject, hash);
    }

    private void LunchBoxCenterComplete() {
        // Once the lunchbox is centred, the food goes back to its original parent, and the latch
        // button then waits for the player to close the lunchbox.
        m_TransferItem.transform.parent = m_OriginalTransferParent;

        m_LunchBoxManager.ShapeLayer.LunchboxShape.LatchHint.StartAnimation();
        m_LunchBoxManager.EnableLatchButton(true, CloseLunchBox);
    }

    private void CloseLunchBox() {
        m_LunchBoxManager.ShapeLayer.LunchboxShape.LatchHint.StopAnimation();
        m_LunchBoxManager.EnableLatchButton(false, null);

        // When the animation events object is present, it is told which food object to deactivate
        // once the lunchbox has closed.
        LunchboxAnimationEvents lbAnimEvents = m_LunchBoxManager.ShapeLayer.LunchboxShape.LunchboxAnimation.GetComponent<LunchboxAnimationEvents>();
        if(null != lbAnimEvents) {
            lbAnimEvents.m_ItemToDeactivateWhenClosed = m_TransferItem.gameObject;
        }

        // Uses the same mask callback that was used for opening, and resets the flag for the next
        // run.
        if (m_HKTexturesUsed) {
            m_HKTexturesUsed = false;
            m_LunchBoxManager.CloseLunchbox(LunchBoxClosed, m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.SetMaskSize);
        } else {
            m_LunchBoxManager.CloseLunchbox(LunchBoxClosed, m_LunchBoxManager.StickerLayer.UpdateStickerMask);
        }
    }

    private void LunchBoxClosed() {
        m_LunchBoxManager.ShapeLayer.LunchboxShape.HKLunchBoxTextures.m_ScalingParent = m_OldMaskScalingTransform;

        // The step finishes only when the reported free space is above 1; otherwise a NO_MEMORY
        // message box is shown and the step stays open.
        if(Utils.GetDeviceFreeSpace() > 1) {
            OnStepFinish();
        } else {
            GenericFunctions.ShowMessageBox("NO_MEMORY", string.Empty);
        }
    }

    /// <summary>
    /// Starts the intro animation for the from and to anchors.
    /// </summary>
    private void PlaceObjectsAtAnchors() {
        // I make this a count of the number of iTweens I'll lancn, current this is just
        // two move to calls and two scale to calls.
        m_AnimationsPlaying += 4;

        // The receiver moves to ToAnchor's x and y but keeps its own z, while the food takes
        // FromAnchor's full position; the scale tweens take the anchors' scale from their
        // Transforms.
        Hashtable hash = new Hashtable();
        hash.Add("position", new Vector3(CustomSceneSetup.ToAnchor.position.x, CustomSceneSetup.ToAnchor.position.y, m_ReceiverItem.transform.position.z));
        hash.Add("time", INTRO_ANIMATION_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "IntroAnimationEnded");
        iTween.MoveTo(m_ReceiverItem.gameObject, hash);

        hash = new Hashtable();
        hash.Add("scale", CustomSceneSetup.ToAnchor);
        hash.Add("time", INTRO_ANIMATION_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "IntroAnimationEnded");
        iTween.ScaleTo(m_ReceiverItem.gameObject, hash);
        
        hash = new Hashtable();
        hash.Add("position", CustomSceneSetup.FromAnchor);
        hash.Add("time", INTRO_ANIMATION_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "IntroAnimationEnded");
        iTween.MoveTo(m_TransferItem.gameObject, hash);

        hash = new Hashtable();
        hash.Add("scale", CustomSceneSetup.FromAnchor);
        hash.Add("time", INTRO_ANIMATION_DURATION);
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "IntroAnimationEnded");;
        iTween.ScaleTo(m_TransferItem.gameObject, hash);
    }

    /// <summary>
    /// Called whenever an iTweened animation ends.
    /// </summary>
    private void IntroAnimationEnded() {
        m_AnimationsPlaying--;

        // The base opening sequence runs when the count reaches zero, that is, after the last
        // intro tween ends.
        if(m_AnimationsPlaying <= 0) {
            base.StartOpeningSequence();
        }
    }

    private void SetTransferAnchorOffsets() {
        // The manager is set only when the receiver item is a LunchboxManager; otherwise it keeps
        // its current value.
        if (m_ReceiverItem is LunchboxManager) {
            m_LunchBoxManager = m_ReceiverItem as LunchboxManager;
        }

        // add center offset for current lunchbox
        if(null != m_LunchBoxManager) {
            // ToAnchor moves by the centre offset for this lunchbox's name. FoodTransferComplete
            // uses the same table for the final centring.
            CustomSceneSetup.ToAnchor.position += GameConstants.m_LunchBoxCenterOffsets[m_LunchBoxManager.ShapeLayer.LunchboxName];
        }
    }
}

public class LunchBoxFoodTransferStepView : LunchBoxFoodTransferStepView<LunchBoxFoodTransferRecipeStep> {}
