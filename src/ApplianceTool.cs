/*
 * Recipe item base for appliances; EnableAppliance is an empty hook that blenders override.
 */
using UnityEngine;

public class ApplianceTool : RecipeItem
{
public virtual void EnableAppliance(bool enabled)
{

}
}
