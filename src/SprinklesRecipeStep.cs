/*
 * Sprinkles recipe step that also reads an optional canvasParent attribute and shows its
 * instruction only once items have been added.
 */
using UnityEngine;
using System.Security;

public class SprinklesRecipeStep : RecipeStep {

	public const string CANVAS_PARENT_KEY = "canvasParent";
	protected string m_CanvasParent;

	public SprinklesRecipeStep (SecurityElement child) : base (child) {
	}

	public string CanvasParent {
		get { return m_CanvasParent; }
	}

	public override string GetInstruction() {
		string instructionText = string.Empty;
		// With no added items the instruction is empty; otherwise the base text is set in bold.
		if (m_AddedItems.Count > 0) {		
			instructionText = string.Format(SetTextToBold(base.GetInstruction()));
		}
		return instructionText;
	}

	protected override void LoadStep (SecurityElement child) {
		base.LoadStep(child);

		if (child.Attributes != null && child.Attributes.ContainsKey(CANVAS_PARENT_KEY)) {
			m_CanvasParent = child.Attribute(CANVAS_PARENT_KEY);
		}
	}
}
