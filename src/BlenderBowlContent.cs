/*
 * Makes an animated object inside the mixture use the icing shader and follow the content's
 * colour, on top of the base tint handling. Awake caches the renderers under m_AnimationObject.
 * Each later UpdateContentAverageTint call gives them a lighter, base and darker shade of the
 * average tint.
 */
using UnityEngine;

public class BlenderBowlContent : DynamicLiquidSolidMixture
{
    public GameObject m_AnimationObject; //generic, needs to be set in Unity

    private Renderer[] m_AnimationRenderer;

    protected override void Awake()
    {
        base.Awake();
        if (m_AnimationObject != null)
        {
            // Includes every descendant renderer. If m_AnimationObject is unset, the array stays
            // null and later tint updates reach only the base class.
            m_AnimationRenderer = m_AnimationObject.GetComponentsInChildren<Renderer>();

            if (m_AnimationRenderer != null)
            {
                foreach (Renderer renderer in m_AnimationRenderer)
                {
                    if (renderer.material != null)
                    {
                        renderer.material.shader = Shader.Find("Landano Studios/Icing");
                    }
                }
            }
        }
    }

    public override void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color averageTint)
    {
        base.UpdateContentAverageTint(liquidRatio, solidRatio, averageTint);
        if (m_AnimationRenderer != null)
        {
            foreach (Renderer renderer in m_AnimationRenderer)
            {
                if (renderer.material != null)
                {
                    // Highlight and outline are derived from the same tint, so all three shades
                    // move together whenever the mixture changes.
                    renderer.material.SetColor("_HighlightColor", averageTint.Lighten(0.2f));
                    renderer.material.SetColor("_BaseColor", averageTint);
                    renderer.material.SetColor("_OutlineColor", averageTint.Darken(0.2f));
                }
            }
        }
    }
}
