using System.Security;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// Boiling recipe step.
/// </summary>
public class BoilingRecipeStep : EatRecipeStep
{
    #region Constructor

    /// <summary>
    /// Initializes a steps with the xml node children.
    /// </summary>
    /// <param name="child">Child.</param>
	public BoilingRecipeStep(SecurityElement child) : base(child)
    {
    }

    #endregion
}
