/*
 * Makes a revealing step in which the grease tool paints onto the step's canvases. The canvases
 * are set to white when item display starts. When revealing completes, each canvas is cleared to
 * white, the tool is unregistered and the step advances. No buttons are ever loaded.
 */
using System.Security;
using UnityEngine;
using LitJson;

public class GreaseCanvas : RevealingCanvas { }
 
public class GreaseRecipeStep : RevealingRecipeStep {
	public GreaseRecipeStep(SecurityElement child) : base(child) { }
}

public class GreaseSceneSetup : RevealingSceneSetup { }

public class GreaseStepView : GreaseStepView<GreaseRecipeStep>
{

}



public class GreaseStepView<T> : RevealingStepView<T> where T : RevealingRecipeStep
{
    #region Initialisation

    protected override void Start() {
        base.Start();
        m_ItemTag = "GreaseObject";
    }
    #endregion

    #region StepView functions

    protected override void OnStepStarted() {
        base.OnStepStarted();
        // The tool must be a GreaseTool; otherwise the cast yields null and the next line throws.
        GreaseTool revealingTool = m_RevealingTool as GreaseTool;
        revealingTool.Canvas = m_Canvas;
    }

    protected override void LoadAndPlaceButtons() {

    }

    protected override void OnItemDisplayStarted() {
        base.OnItemDisplayStarted();
        foreach (RevealingCanvas canvas in m_Canvas) {
            canvas.SetColors(Color.white, Color.white);
        }
    }

    /// <summary>
    /// This override replaces the base completion handling rather than calling it.
    /// </summary>
    protected override void OnRevealingCompleted() {
        foreach (RevealingCanvas canvas in m_Canvas) {
            canvas.Clear(Color.white);
        }
        UnregisterRecipeItem(m_RevealingTool);
        OnNextStep();
    }

    #endregion
}
