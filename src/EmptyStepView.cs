/*
 * Reads an optional text attribute from the step's element; when the view loads, it puts that text
 * on the text mesh and shows the next button at once, so this step asks nothing of the player;
 * unless its tray threads: the pieces then go onto the lace of the step's item, and Next shows while
 * one is on.
 */
using System;
using UnityEngine;
using System.Security;

public class EmptyRecipeStep : RecipeStep {

    protected const string SCENE_TEXT_TAG = "text";

    protected string		m_SceneText;

    public EmptyRecipeStep (SecurityElement child) : base (child) { }

    #region Properties
    public string	SceneText { get { return m_SceneText; } }
    #endregion

    #region Initialization
    protected override void LoadStep (SecurityElement child) {
        base.LoadStep(child);

        // Both checks are needed: an element with no attributes, or without the text attribute,
        // leaves SceneText null.
        if (null != child.Attributes && child.Attributes.ContainsKey(SCENE_TEXT_TAG)) {
			m_SceneText = child.Attribute(SCENE_TEXT_TAG);
		}
    }
    #endregion
}

public class EmptyStepView : EmptyStepView<EmptyRecipeStep>
{

}

public class EmptyStepView<T> : RecipeStepView<T> where T : EmptyRecipeStep
{
    public TextMesh		m_TextMesh;

	protected ThreadingController	m_ThreadingController;

	#region Initialization

	public override void LoadStep() {
		base.LoadStep();

		//set the text mesh value to the text attribute
        if (null != m_TextMesh) {
            m_TextMesh.text = m_RecipeStep.SceneText;
		}

		// The tray threads onto the lace of the step's item (the kebab), which keeps the pieces for the steps after.
		m_ThreadingController = null != m_TrayController ? m_TrayController.GetComponent<ThreadingController>() : null;
		if (null != m_ThreadingController) {
			RecipeItem item = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RetrieveComponentIDByTag("TargetItem"));
			RegisterRecipeItem(item, item.transform.position, item.transform.localScale);
			ThreadController thread = item.GetComponentInChildren<ThreadController>(true);
			thread.m_OnThreadableObjectAdded = piece => { AddItem(piece.ItemId); ShowNextButton(); };
			thread.m_OnThreadableObjectRemoved = piece => { if (!piece.IsNewThreadableObject) RemoveItem(piece.ItemId); if (thread.AreAllThreadingLacesEmpty()) HideNextButton(); };
			m_ThreadingController.m_SubjectsList.Add(thread);
			m_ThreadingController.ThreadController = thread;
			return;
		}

        ShowNextButton();
	}
	#endregion

	/// <summary>
	/// Going back into the step starts it anew: its item (the kebab) is loaded again, at its first place with an empty lace.
	/// </summary>
	protected override void Reset() {
		base.Reset();

		string itemID = m_RecipeStep.RetrieveComponentIDByTag("TargetItem");
		if (null != itemID) {
			RecipeManager.Instance.DestroyItem(RecipeManager.Instance.GetRecipeItem(itemID));
		}
	}

	protected override void OnStepChanged() {
		base.OnStepChanged();

		// The tray lets go of the item's lace, whose pieces stay on it as they are.
		if (null != m_ThreadingController) {
			m_ThreadingController.ThreadController.DisableAllThreadableObjects();
			m_ThreadingController.ThreadController = null;
		}
	}
}
