/*
 * Reads two optional boolean flags from a recipe step's element for the customisation step views:
 * whether to use the full lunchbox view, and whether to take screenshots when the step ends.
 */
using UnityEngine;
using System.Security;

public class LunchBoxCustomizationRecipeStep : RecipeStep
{
    protected const string ATTRIBUTE_USE_FULL_LUNCH_BOX_VIEW = "useFullLunchBoxView";
    protected const string ATTRIBUTE_TAKE_SCREENSHOTS = "takeScreenshotsOnStepEnd";

    private bool m_UseFullLunchBoxView;
    private bool m_TakeScreenshotsOnStepEnd;

    public LunchBoxCustomizationRecipeStep(SecurityElement child): base(child) {}

    public bool UseFullLunchBoxView {
        get { return m_UseFullLunchBoxView; }
    }

    public bool TakeScreenshotsOnStepEnd {
        get { return m_TakeScreenshotsOnStepEnd; }
    }

    protected override void LoadStep(SecurityElement child) {
        base.LoadStep(child);

        // A missing attribute leaves its flag false. A present value must read "true" or "false"
        // in any letter case, because bool.Parse throws on anything else.
        if (null != child.Attributes) {
            if (child.Attributes.ContainsKey(ATTRIBUTE_USE_FULL_LUNCH_BOX_VIEW)) {
                m_UseFullLunchBoxView = bool.Parse(child.Attribute(ATTRIBUTE_USE_FULL_LUNCH_BOX_VIEW));
            }

            if (child.Attributes.ContainsKey(ATTRIBUTE_TAKE_SCREENSHOTS)) {
                m_TakeScreenshotsOnStepEnd = bool.Parse(child.Attribute(ATTRIBUTE_TAKE_SCREENSHOTS));
            }
        }
    }
}

public class LunchBoxCustomizationStepView : LunchBoxCustomizationStepView<LunchBoxCustomizationRecipeStep>
{
	public LunchBoxCustomizationStepView(){}
}
