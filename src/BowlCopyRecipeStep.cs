using System.Security;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// Bowl copy recipe step.
/// </summary>
public class BowlCopyRecipeStep : RecipeStep
{
    #region Constructor

    /// <summary>
    /// Initializes a steps with the xml node children.
    /// </summary>
    /// <param name="child">Child.</param>
	public BowlCopyRecipeStep(SecurityElement child) : base(child)
    {
    }

    #endregion
}
