/*
 * Recipe step for assembling bread, built from a SecurityElement passed to the base.
 */
using System.Security;
using UnityEngine;

public class BreadAssemblingRecipeStep : AssemblingRecipeStep
{
	public BreadAssemblingRecipeStep( SecurityElement child ) : base(child) {}
}
