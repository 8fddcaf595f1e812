/*
 * Reads a blend step from its recipe data element and exposes whether the blender lid is used,
 * which defaults to true when the hasLid attribute is absent.
 */
using System.Security;
using UnityEngine;
using System;

public class BlendRecipeStep : RecipeStep
{
    protected const string                  BLENDER_LID_ATTRIBUTE_KEY           = "hasLid";

    protected bool                          m_HasLid                            = true;

    public BlendRecipeStep(SecurityElement child) : base(child) { }

    public bool HasLid
    {
        get { return m_HasLid; }
    }

    protected override void LoadStep(SecurityElement child)
    {
        base.LoadStep(child);

        if (child.Attributes != null && child.Attributes.ContainsKey(BLENDER_LID_ATTRIBUTE_KEY))
        {
            string boolString = child.Attribute(BLENDER_LID_ATTRIBUTE_KEY);
            
            // TryParse sets m_HasLid to false when the text is not a valid boolean, so an
            // unreadable value turns the lid off rather than keeping the default.
            Boolean.TryParse(boolString, out m_HasLid);
        }
    }
}
