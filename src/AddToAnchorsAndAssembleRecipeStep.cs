using System.Collections.Generic;
using System.Security;
using System;

/// <summary>
/// Class for loading the data in the add to anchors and assemble recipe step.
/// </summary>
public class AddToAnchorsAndAssembleRecipeStep : AddToAnchorsRecipeStep
{
    #region Const Fields

    protected const string ASSEMBLING_TYPE_TAG = "assemblingType";

    #endregion


    #region Fields

    private string m_AssemblingType = String.Empty;

    #endregion


    #region Constructors

    public AddToAnchorsAndAssembleRecipeStep(SecurityElement child) : base(child) { }

    #endregion


    #region Properties

    public string AssemblingType
    {
        get { return this.m_AssemblingType; }
    }

    #endregion


    #region Methods

    /// <summary>
    /// Gets the ingredient text.
    /// </summary>
    /// <remarks>
    /// Makes ingredient bold. You can override and do your own thing.
    /// </remarks>
    /// <returns> The ingredient text. </returns>
    public override string GetIngredientText()
    {
        foreach (KeyValuePair<string, float> kvp in this.m_AddedItems)
        {
            return SetTextToBold(kvp.Key);
        }

        return base.GetIngredientText();
    }

    /// <summary>
    /// Gets the instruction.
    /// </summary>
    /// <returns> The instruction. </returns>
    public override string GetInstruction()
    {
        foreach (KeyValuePair<string, float> kvp in this.m_AddedItems)
        {
            return SetTextToBold(kvp.Key);
        }

        return base.GetInstruction();
    }

    /// <summary>
    /// Goes through the xml and loads in the data in the step.
    /// </summary>
    /// <param name="child">SecurityElement.</param>
    protected override void LoadStep(SecurityElement child)
    {
        base.LoadStep(child);

        if (child.Attributes != null && child.Attributes.ContainsKey(ASSEMBLING_TYPE_TAG))
        {
            this.m_AssemblingType = child.Attribute(ASSEMBLING_TYPE_TAG);
        }
    }

    #endregion
}
