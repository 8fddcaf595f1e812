/*
 * Reads an optional text attribute from the step's element; when the view loads, it puts that text
 * on the text mesh and shows the next button at once, so this step asks nothing of the player.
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

	#region Initialization

	public override void LoadStep() {
		base.LoadStep();

		//set the text mesh value to the text attribute
        if (null != m_TextMesh) {
            m_TextMesh.text = m_RecipeStep.SceneText;
		}

        ShowNextButton();
	}
	#endregion
}
